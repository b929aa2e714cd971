/*
 * Adapts SevenZip's ICodeProgress callback to a plain two-argument delegate, and bundles an input
 * path, an output path and such a delegate for one file operation.
 */
using SevenZip;

namespace com.bribevex.Common
{
    public delegate void ProgressDelegate(long inSize, long outSize);

    public class CodeProgress : SevenZip.ICodeProgress
    {
        public readonly ProgressDelegate ProgressDelegate;
        
        public CodeProgress(ProgressDelegate del)
        {
            this.ProgressDelegate = del;
        }

        /// <summary>
        /// Called by the SevenZip coder with the sizes processed so far, and passes them unchanged
        /// to the delegate given to the constructor; a null delegate makes this throw
        /// NullReferenceException.
        /// </summary>
        public void SetProgress(long inSize, long outSize)
        {
            this.ProgressDelegate(inSize, outSize);
        }
    }
    

    public class FileChangeInfo
    {
       
        /// <summary>
        /// 输入流
        /// </summary>
        public string InPath;

        /// <summary>
        /// 输出流
        /// </summary>
        public string OutPath;
        

        /// <summary>
        /// 进度回调
        /// </summary>
        public ProgressDelegate ProgressDelegate;
    }
}
