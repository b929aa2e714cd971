/*
 * Thin wrappers over System.IO.File. Writes and copies first create the target's parent folders,
 * so callers may write to paths whose folders don't exist yet. Reads and deletes don't touch
 * folders.
 */
using System.IO;

namespace com.bribevex.Common
{
    /// <summary>
    /// 文件工具：写文件前自动创建目录
    /// </summary>
    public static class FileUtils
    {
        public static void WriteAllText(string path, string content)
        {
            TouchDirectory(path);
            File.WriteAllText(path, content);
        }

        public static void WriteAllLines(string path, string[] lines)
        {
            TouchDirectory(path);
            File.WriteAllLines(path, lines);
        }

        public static void WriteAllBytes(string path, byte[] bytes)
        {
            TouchDirectory(path);
            File.WriteAllBytes(path, bytes);
        }

        public static byte[] ReadAllBytes(string path)
        {
            // There is no existence check, so a missing file throws as File.ReadAllBytes does.
            return File.ReadAllBytes(path);
        }

        public static void FileDelete(string path)
        {
            // Deleting a path that doesn't exist does nothing.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static void FileCopy(string sourcePath, string destPath)
        {
            TouchDirectory(destPath);
            // Overwrite is true, so an existing destination file is replaced.
            File.Copy(sourcePath, destPath, true);
        }

        private static void TouchDirectory(string filePath)
        {
            var directory = Path.GetDirectoryName(filePath);
            // A bare file name has an empty directory part and is skipped. CreateDirectory makes
            // every missing level at once.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }
    }
}
