// Stand-in helper for Unity's web requests: one HTTP exchange through HttpClient, whose result is handed to the main thread by the frame loop.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebTransfer
    {
        private static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler
        {
            UseProxy = false,
            AllowAutoRedirect = true,
            ConnectTimeout = TimeSpan.FromSeconds(10),
        })
        {
            Timeout = Timeout.InfiniteTimeSpan,
        };

        private static readonly List<Task> s_InFlight = new List<Task>();
        private static readonly object s_Lock = new object();

        // Longest wait per request when a request has no timeout of its own.
        private const int DefaultTimeoutSeconds = 60;

        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();

        // Set on the main thread, when the frame loop hands the result over.
        public bool Done;
        public long ResponseCode;
        public byte[] Data = new byte[0];
        public string NetworkError;
        public Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>();

        public event Action Completed;

        public static WebTransfer Start(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers, int timeoutSeconds)
        {
            WebTransfer transfer = new WebTransfer();
            // This stub turns a timeout of zero or less into 60 seconds, whereas UnityWebRequest
            // treats a timeout of 0 as no timeout.
            Task task = transfer.Run(method, url, body, contentType, headers, timeoutSeconds <= 0 ? DefaultTimeoutSeconds : timeoutSeconds);
            lock (s_Lock)
            {
                s_InFlight.Add(task);
            }
            task.ContinueWith(t =>
            {
                lock (s_Lock)
                {
                    s_InFlight.Remove(task);
                }
            }, TaskContinuationOptions.ExecuteSynchronously);
            return transfer;
        }

        public void Abort()
        {
            m_Cancel.Cancel();
        }

        private async Task Run(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers, int timeoutSeconds)
        {
            long code = 0;
            byte[] data = new byte[0];
            string error = null;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                using (CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(m_Cancel.Token))
                {
                    timeout.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
                    using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url))
                    {
                        if (body != null)
                        {
                            request.Content = new ByteArrayContent(body);
                            if (!string.IsNullOrEmpty(contentType))
                            {
                                request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                            }
                        }
                        if (headers != null)
                        {
                            foreach (KeyValuePair<string, string> h in headers)
                            {
                                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (request.Content != null)
                                    {
                                        request.Content.Headers.Remove("Content-Type");
                                        request.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
                                    }
                                }
                                else if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                                {
                                    request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                                }
                            }
                        }
                        using (HttpResponseMessage response = await s_Client.SendAsync(request, timeout.Token).ConfigureAwait(false))
                        {
                            code = (long)response.StatusCode;
                            data = await response.Content.ReadAsByteArrayAsync(timeout.Token).ConfigureAwait(false);
                            foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                            {
                                responseHeaders[h.Key] = string.Join(", ", h.Value);
                            }
                            foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                            {
                                responseHeaders[h.Key] = string.Join(", ", h.Value);
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                error = m_Cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
            }
            catch (HttpRequestException e)
            {
                error = e.InnerException is System.Net.Sockets.SocketException se && se.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound
                    ? "Cannot resolve destination host"
                    : "Cannot connect to destination host";
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            EngineLoop.Post(() =>
            {
                ResponseCode = code;
                Data = data;
                NetworkError = error;
                ResponseHeaders = responseHeaders;
                Done = true;
                Action completed = Completed;
                if (completed != null)
                {
                    completed();
                }
            });
        }

        // The frame loop waits (up to the limit) for requests in flight, so a local exchange completes in the next frame.
        internal static void WaitForInFlight(TimeSpan limit)
        {
            Task[] tasks;
            lock (s_Lock)
            {
                tasks = s_InFlight.ToArray();
            }
            if (tasks.Length == 0 || limit <= TimeSpan.Zero)
            {
                return;
            }
            try
            {
                Task.WaitAll(tasks, limit);
            }
            catch (AggregateException)
            {
            }
        }

        internal static string StatusLine(long code)
        {
            string reason = Enum.IsDefined(typeof(HttpStatusCode), (int)code)
                ? System.Text.RegularExpressions.Regex.Replace(((HttpStatusCode)(int)code).ToString(), "(?<=[a-z])(?=[A-Z])", " ")
                : "Unknown";
            return "HTTP/1.1 " + code + " " + reason;
        }
    }
}
