// Stand-in for how the native SDK plug-ins (ads, sign-in) answer: their callbacks are sent back to the game on a
// later frame, through a GameObject that receives them.
using System;
using System.Collections;
using UnityEngine;

namespace com.bribevex.SDK
{
    public sealed class SdkCallbacks : MonoBehaviour
    {
        private static SdkCallbacks s_Receiver;

        /// <summary>Runs the callback on the next frame (nothing for null).</summary>
        public static void NextFrame(Action callback)
        {
            if (null == callback)
            {
                return;
            }
            if (s_Receiver == null)
            {
                var go = new GameObject("SdkCallbacks");
                DontDestroyOnLoad(go);
                s_Receiver = go.AddComponent<SdkCallbacks>();
            }
            s_Receiver.StartCoroutine(Answer(callback));
        }

        private static IEnumerator Answer(Action callback)
        {
            yield return null;
            callback();
        }
    }
}
