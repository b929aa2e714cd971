/*
 * Sends HTTP POST requests off the main thread and hands their outcomes back to Unity's main
 * thread in send order. SendMessage chains each request after the previous one through
 * _lastRequest and records it in _pendingRequests. Post turns each outcome into an Action. Each
 * frame, the dispatcher's Update calls CompletePendingRequests, which waits for those tasks and
 * queues their actions, and then runs them. Successful replies land in _bufferedMessages for
 * HasBufferedMessage and GetBufferedMessage, and failures call errorHandlerAction.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace com.bribevex.SDK.Http
{
    /// <summary>
    /// HTTP消息收发：SendMessage 以 POST 发送 JSON，回复按发送顺序缓存为 Message，由主线程取出；
    /// 请求失败（连不上、超时、非 2xx）时在主线程调用 errorHandlerAction。
    /// 结果经 UnityMainThreadDispatcher 在主线程交付
    /// </summary>
    public static class NetworkManager
    {
        /// <summary>
        /// Invoked on the main thread once per failed request, after the warning is logged; when
        /// left null, failures are only logged.
        /// </summary>
        public static Action errorHandlerAction;

        private static HttpClient _client;
        private static UnityMainThreadDispatcher _dispatcher;
        /// <summary>
        /// Filled by actions the dispatcher runs and drained by GetBufferedMessage; every access
        /// locks the queue itself.
        /// </summary>
        private static readonly Queue<Message> _bufferedMessages = new Queue<Message>();
        /// <summary>
        /// Holds the tasks sent since the last CompletePendingRequests call, in send order; its
        /// lock also guards _lastRequest, so chaining and recording happen together.
        /// </summary>
        private static readonly List<Task<Action>> _pendingRequests = new List<Task<Action>>();
        /// <summary>
        /// Tail of the request chain; it starts as a completed task, so the first request goes out
        /// at once.
        /// </summary>
        private static Task _lastRequest = Task.CompletedTask;

        public static void Init()
        {
            if (_client == null)
            {
                _client = new HttpClient();
            }
            // Getting the dispatcher instance creates its GameObject when none exists, so after
            // Init its Update starts delivering results.
            _dispatcher = SingletonMonoBehaviour<UnityMainThreadDispatcher>.Instance;
        }

        public static void SendMessage(string url, string type, byte[] body, int timeout)
        {
            // Init runs lazily here, so calling it first is optional; it also fetches a new
            // dispatcher if the old one was destroyed, because Unity's == treats a destroyed
            // object as null.
            if (_client == null || _dispatcher == null)
            {
                Init();
            }
            lock (_pendingRequests)
            {
                // Reading _lastRequest and replacing it under the same lock keeps two callers from
                // chaining onto the same task and sending out of order.
                Task<Action> request = After(_lastRequest, url, type, body, timeout);
                _lastRequest = request;
                _pendingRequests.Add(request);
            }
        }

        // 请求逐个发出，服务器按发送顺序处理
        private static async Task<Action> After(Task previous, string url, string type, byte[] body, int timeout)
        {
            // Post catches every exception and returns an action instead of faulting, so a failed
            // request does not stop the later requests in the chain.
            await previous.ConfigureAwait(false);
            return await Post(url, type, body, timeout).ConfigureAwait(false);
        }

        // 在网络线程上完成请求，返回回到主线程后要做的事：缓存回复，或报告失败
        private static async Task<Action> Post(string url, string type, byte[] body, int timeout)
        {
            try
            {
                // timeout is in milliseconds and covers both sending and reading the body; the
                // timer starts when this request's turn comes, not when SendMessage was called, so
                // 5000 allows five seconds from then.
                using (CancellationTokenSource cts = new CancellationTokenSource(timeout))
                using (ByteArrayContent content = new ByteArrayContent(body))
                {
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    using (HttpResponseMessage response = await _client.PostAsync(url, content, cts.Token).ConfigureAwait(false))
                    {
                        // The body is read before the status check, so a non-2xx reply is reported
                        // by its status, for example "404 Not Found", and its body is dropped.
                        byte[] payload = await response.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                        {
                            throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                        }
                        // The message is created here but enqueued only inside the returned
                        // action, which the dispatcher runs on the main thread.
                        Message message = new Message(type, payload);
                        return () =>
                        {
                            lock (_bufferedMessages)
                            {
                                _bufferedMessages.Enqueue(message);
                            }
                        };
                    }
                }
            }
            catch (Exception e)
            {
                // Any cancellation, whether from this timer or from HttpClient's own Timeout, is
                // reported as "timeout"; other failures keep the exception message.
                string error = e is OperationCanceledException ? "timeout" : e.Message;
                return () =>
                {
                    Debug.LogWarning("NetworkManager: " + type + " " + url + " failed: " + error);
                    if (errorHandlerAction != null)
                    {
                        errorHandlerAction();
                    }
                };
            }
        }

        /// <summary>
        /// 主线程每帧调用：等此前发出的请求都有结果（各自受超时限制），按发送顺序把结果交给主线程，
        /// 回复因此在发送后的下一帧到达，顺序固定
        /// </summary>
        public static void CompletePendingRequests()
        {
            Task<Action>[] pending;
            lock (_pendingRequests)
            {
                // Taking a snapshot and clearing the list under the lock lets SendMessage keep
                // adding while this method waits; requests added meanwhile are handled in the next
                // frame.
                pending = _pendingRequests.ToArray();
                _pendingRequests.Clear();
            }
            foreach (Task<Action> request in pending)
            {
                // Result blocks the main thread until each task finishes. Because every task waits
                // for its predecessor, walking the snapshot in order queues the actions in send
                // order.
                _dispatcher.Enqueue(request.Result);
            }
        }

        public static bool HasBufferedMessage()
        {
            lock (_bufferedMessages)
            {
                return _bufferedMessages.Count > 0;
            }
        }

        public static Message GetBufferedMessage()
        {
            lock (_bufferedMessages)
            {
                // Returns null rather than throwing when nothing is buffered.
                return _bufferedMessages.Count > 0 ? _bufferedMessages.Dequeue() : null;
            }
        }

        public static string GetUDID()
        {
            return DeviceInfo.Instance.udid;
        }
    }
}
