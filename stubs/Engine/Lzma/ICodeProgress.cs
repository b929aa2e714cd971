// Stand-in for the LZMA SDK's SevenZip.ICodeProgress: the progress callback of a compression.

using System;

namespace SevenZip
{
    public interface ICodeProgress
    {
        void SetProgress(Int64 inSize, Int64 outSize);
    }
}
