/*
 * Collects actions from any thread and runs them on the main thread in Update, after letting
 * NetworkManager queue the outcomes of pending requests.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.SDK.Http
{
    /// <summary>
    /// 把网络线程的回调放回主线程执行：每帧先等本帧之前发出的请求完成，再依次执行排队的回调
    /// </summary>
    public class UnityMainThreadDispatcher : SingletonMonoBehaviour<UnityMainThreadDispatcher>
    {
        private readonly Queue<Action> _executionQueue = new Queue<Action>();

        public void Enqueue(Action action)
        {
            lock (_executionQueue)
            {
                _executionQueue.Enqueue(action);
            }
        }

        private void Update()
        {
            NetworkManager.CompletePendingRequests();
            while (true)
            {
                Action action;
                // The lock is held only while dequeuing, so an action may call Enqueue itself;
                // such actions also run this frame, because the loop continues until the queue is
                // empty.
                lock (_executionQueue)
                {
                    if (_executionQueue.Count == 0)
                    {
                        break;
                    }
                    action = _executionQueue.Dequeue();
                }
                action();
            }
        }
    }
}
