// Stand-in for UnityEngine's WWW: a GET or POST through HttpClient, waited on as a CustomYieldInstruction that the frame loop completes.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// The constructor starts the transfer: a GET without postData, otherwise a POST with a form
    /// content type unless the headers name one. Results read as empty until the transfer is done.
    /// Unlike Unity's WWW, progress jumps from 0 to 1.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly WebTransfer m_Transfer;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            string contentType = null;
            if (postData != null && (headers == null || !headers.ContainsKey("Content-Type")))
            {
                contentType = "application/x-www-form-urlencoded";
            }
            m_Transfer = WebTransfer.Start(postData == null ? "GET" : "POST", url, postData, contentType, headers, 0);
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return m_Transfer.Done; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        // null on success; the network failure, or the HTTP status line for a status of 400 or more.
        public string error
        {
            get
            {
                if (!isDone)
                {
                    return null;
                }
                if (m_Transfer.NetworkError != null)
                {
                    return m_Transfer.NetworkError;
                }
                return m_Transfer.ResponseCode >= 400 ? WebTransfer.StatusLine(m_Transfer.ResponseCode) : null;
            }
        }

        public byte[] bytes
        {
            get { return isDone ? m_Transfer.Data : new byte[0]; }
        }

        public string text
        {
            get
            {
                byte[] data = bytes;
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return m_Transfer.ResponseHeaders; }
        }

        public void Dispose()
        {
            if (!isDone)
            {
                m_Transfer.Abort();
            }
        }
    }
}
