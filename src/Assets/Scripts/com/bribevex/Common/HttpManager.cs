/*
 * Uploads compressed log archives and downloads remote text, each through a coroutine started on a
 * shared host. Log upload first waits for LogManager to compress all logs. It then posts up to
 * five of the returned zip paths as multipart forms carrying device and account fields, and
 * deletes each local file only after its upload reports no error. Download fetches a URL and hands
 * the text to a callback, skipping the callback on an error or an empty body.
 */
using System.Collections;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Common
{
    public class HttpManager
    {
        /// <summary>
        /// Upper bound on archives sent per call. Entries before the last five in the returned
        /// array are left untouched.
        /// </summary>
        private const int UploadLogMaxNum = 5;
        public void UploadLogFiles()
        {
            ContextEntranceUtils.StaticStartCoroutine(WWWUpload());
        }

        private IEnumerator WWWUpload()
        {
            // Waits for compression to finish before asking for the archive list.
            yield return Singleton<LogManager>.Instance.CompressAllLogFiles();
            var uploadFilePaths = Singleton<LogManager>.Instance.GetLogZipFiles();
            if (null == uploadFilePaths)
            {
                LogManager.LogError("UploadLogFiles is null");
                yield break;
            }

            var uploadUrl = PathUtils.LogUploadUrl;
            // Walks the array backwards and stops after five entries. With 8 paths, i runs 7, 6,
            // 5, 4, 3; with 3 paths, it runs 2, 1, 0.
            for (int i = uploadFilePaths.Length - 1; i >= 0 && i >= uploadFilePaths.Length - UploadLogMaxNum; --i)
            {
                var localFilePath = uploadFilePaths[i];
                if (null == localFilePath)
                {
                    LogManager.LogError("UploadLogFiles is null");
                    continue;
                }
                LogManager.Log("Start to UploadLogFiles ", localFilePath, ", size:", localFilePath.Length);

                // A missing file is logged and skipped without ending the loop.
                if (!System.IO.File.Exists(localFilePath))
                {
                    LogManager.LogError("Failed to CompressAllLogFiles " + localFilePath);
                    continue;
                }

                var fileBytes = FileUtils.ReadAllBytes(localFilePath);
                LogManager.Log(localFilePath, ", size is :", fileBytes.Length);
                var wwwForm = new WWWForm();
                wwwForm.AddField("platform", UnitySingletonPersistent<PlatformDevice>.Instance.Platform);
                wwwForm.AddField("version", Version.GetAndroidAppVersion());
                wwwForm.AddField("udid", UnitySingletonPersistent<PlatformDevice>.Instance.Udid);
                wwwForm.AddField("user", ManagerMediator.GameRecord.System.LastAccount);
                wwwForm.AddBinaryData("file", fileBytes.ToArray(), System.IO.Path.GetFileName(localFilePath), "lzma");
                var request = new WWW(uploadUrl, wwwForm);
                // Each upload is awaited before the next starts, so archives go one at a time.
                yield return request;
                // Only a successful upload deletes the local archive, so a failed one stays on
                // disk for a later call.
                if (null != request.error)
                {
                    LogManager.LogError("Failed to upload file[" + localFilePath + "] from [" + uploadUrl + " because " + request.error);
                }
                else
                {
                    if (System.IO.File.Exists(localFilePath))
                    {
                        System.IO.File.Delete(localFilePath);
                    }
                }
                // Disposed on both the success and failure paths.
                request.Dispose();
            }
        }

        public void DownloadFile(string remoteConfigUrl, System.Action<string> action)
        {
            ContextEntranceUtils.StaticStartCoroutine(WWWDownload(remoteConfigUrl, action));
        }

        private IEnumerator WWWDownload(string remoteConfigUrl, System.Action<string> action)
        {
            var request = new WWW(remoteConfigUrl);
            yield return request;
            // An empty body also counts as failure. In that case the logged error may itself be
            // null or empty.
            if (!string.IsNullOrEmpty(request.error) || string.IsNullOrEmpty(request.text))
            {
                LogManager.LogError(request.error);
                yield break;
            }

            // Exceptions thrown by the callback are caught and logged so they do not escape the
            // coroutine.
            try
            {
                action?.Invoke(request.text);
            }
            catch (System.Exception e)
            {
                LogManager.LogError(e);
            }
        }
    }
}
