// Stand-in for the LZMA file helper (LZMAFile) the game calls: compresses a file to the common .lzma layout
// (5 property bytes, 8-byte little-endian uncompressed size, then the LZMA stream) through SharpCompress.

using System;
using System.Collections;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using SevenZip;
using LzmaStream = SharpCompress.Compressors.LZMA.LzmaStream;
using LzmaEncoderProperties = SharpCompress.Compressors.LZMA.LzmaEncoderProperties;

public static class LZMAFile
{
    private const int HeaderSize = 13;

    /// <summary>
    /// Compresses <paramref name="inPath"/> into <paramref name="outPath"/> on a background task. Meant to be
    /// yielded from a coroutine: it yields each frame until the work is done, reports the progress (if given) on
    /// the frame loop's thread, and rethrows a failure of the work when it ends.
    /// </summary>
    public static IEnumerator CompressAsync(string inPath, string outPath, ICodeProgress progress)
    {
        var job = new CompressJob(inPath, outPath);
        var task = Task.Run(job.Run);
        while (!task.IsCompleted)
        {
            job.Report(progress);
            yield return null;
        }
        job.Report(progress);
        if (task.IsFaulted)
        {
            ExceptionDispatchInfo.Capture(task.Exception.GetBaseException()).Throw();
        }
    }

    private sealed class CompressJob
    {
        private readonly string _inPath;
        private readonly string _outPath;
        private long _inSize;
        private long _outSize;
        private long _reportedIn = -1;
        private long _reportedOut = -1;

        public CompressJob(string inPath, string outPath)
        {
            _inPath = inPath;
            _outPath = outPath;
        }

        public void Run()
        {
            byte[] properties;
            long length;
            using (var input = File.OpenRead(_inPath))
            using (var output = File.Create(_outPath))
            {
                length = input.Length;
                output.Write(new byte[HeaderSize], 0, HeaderSize);
                var encoder = new LzmaStream(new LzmaEncoderProperties(false), false, output);
                properties = encoder.Properties;
                var buffer = new byte[64 * 1024];
                long read = 0;
                int count;
                while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    encoder.Write(buffer, 0, count);
                    read += count;
                    Interlocked.Exchange(ref _inSize, read);
                    Interlocked.Exchange(ref _outSize, output.Position - HeaderSize);
                }
                encoder.Dispose();
            }
            using (var output = new FileStream(_outPath, FileMode.Open, FileAccess.Write))
            {
                output.Write(properties, 0, properties.Length);
                var size = new byte[8];
                for (var i = 0; i < 8; i++)
                {
                    size[i] = (byte)(length >> (8 * i));
                }
                output.Write(size, 0, size.Length);
                Interlocked.Exchange(ref _outSize, output.Length - HeaderSize);
            }
        }

        public void Report(ICodeProgress progress)
        {
            if (progress == null)
            {
                return;
            }
            var inSize = Interlocked.Read(ref _inSize);
            var outSize = Interlocked.Read(ref _outSize);
            if (inSize == _reportedIn && outSize == _reportedOut)
            {
                return;
            }
            _reportedIn = inSize;
            _reportedOut = outSize;
            progress.SetProgress(inSize, outSize);
        }
    }
}
