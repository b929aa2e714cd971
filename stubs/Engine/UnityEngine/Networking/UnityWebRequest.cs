// Stand-in for UnityEngine.Networking's UnityWebRequest, its handlers and its AsyncOperation: HTTP through HttpClient, completed by the frame loop.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;

        public bool isDone
        {
            get { return m_Data != null; }
        }

        public byte[] data
        {
            get { return m_Data; }
        }

        public string text
        {
            get
            {
                if (m_Data == null)
                {
                    return null;
                }
                int skip = m_Data.Length >= 3 && m_Data[0] == 0xEF && m_Data[1] == 0xBB && m_Data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Data, skip, m_Data.Length - skip);
            }
        }

        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;

        public byte[] data
        {
            get { return m_Data; }
        }

        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            m_Data = data;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) : base(() => request.isDone)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4
        }

        private const string kHttpVerbGET = "GET";
        private const string kHttpVerbPOST = "POST";

        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        private WebTransfer m_Transfer;
        private UnityWebRequestAsyncOperation m_Operation;

        public UnityWebRequest()
        {
            method = kHttpVerbGET;
        }

        public UnityWebRequest(string url) : this()
        {
            this.url = url;
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UploadHandler upload = new UploadHandlerRaw(formData.data);
            upload.contentType = formData.headers["Content-Type"];
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            UploadHandler upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? string.Empty)));
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public string url { get; set; }

        public string method { get; set; }

        // Seconds; 0 means no limit of its own.
        public int timeout { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public void SetRequestHeader(string name, string value)
        {
            m_Headers[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            string value;
            return m_Headers.TryGetValue(name, out value) ? value : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its state cannot be altered");
            }
            byte[] body = uploadHandler == null ? null : uploadHandler.data;
            string contentType = uploadHandler == null ? null : uploadHandler.contentType;
            m_Transfer = WebTransfer.Start(method, url, body, contentType, m_Headers, timeout);
            m_Transfer.Completed += () =>
            {
                if (downloadHandler != null)
                {
                    downloadHandler.m_Data = m_Transfer.Data;
                }
            };
            m_Operation = new UnityWebRequestAsyncOperation(this);
            return m_Operation;
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
            if (m_Transfer != null)
            {
                m_Transfer.Abort();
            }
        }

        public bool isDone
        {
            get { return m_Transfer != null && m_Transfer.Done; }
        }

        public Result result
        {
            get
            {
                if (!isDone)
                {
                    return Result.InProgress;
                }
                if (m_Transfer.NetworkError != null)
                {
                    return Result.ConnectionError;
                }
                return m_Transfer.ResponseCode >= 400 ? Result.ProtocolError : Result.Success;
            }
        }

        public bool isNetworkError
        {
            get { return result == Result.ConnectionError; }
        }

        public bool isHttpError
        {
            get { return result == Result.ProtocolError; }
        }

        public string error
        {
            get
            {
                switch (result)
                {
                    case Result.ConnectionError:
                        return m_Transfer.NetworkError;
                    case Result.ProtocolError:
                        return WebTransfer.StatusLine(m_Transfer.ResponseCode);
                    default:
                        return null;
                }
            }
        }

        public long responseCode
        {
            get { return isDone ? m_Transfer.ResponseCode : 0; }
        }

        /// <summary>
        /// Disposing does nothing in this stub. Unity's Dispose releases the request's native
        /// resources and, by default, disposes its download and upload handlers too. Here the
        /// handlers and their data stay readable after Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
