/*
 * Polls the Escape key and the primary pointer. UnitySDKManager holds a lazily created GameRecord,
 * and its Tick drives InputDevice each frame.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 输入设备：返回键与触摸按下状态
    /// </summary>
    public class InputDevice : Singleton<InputDevice>
    {
        /// <summary>
        /// 按下返回键（Escape）
        /// </summary>
        public readonly Signal OnEscapeSignal = new Signal();

        public bool IsPress()
        {
            // Unity maps the first touch to mouse button 0 by default, so this reports a held
            // touch as well as a held left mouse button.
            return Input.GetMouseButton(0);
        }

        public void Tick(float deltaTimeInSecond)
        {
            // GetKeyDown is true only in the frame of the press, so Tick must run every frame or
            // presses are missed; on Android the back button arrives as Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnEscapeSignal.Dispatch();
            }
        }
    }

    /// <summary>
    /// Unity层SDK的管理器：存档与输入
    /// </summary>
    public class UnitySDKManager : Singleton<UnitySDKManager>
    {
        private GameRecord _gameRecord;

        public GameRecord GameRecord
        {
            get { return _gameRecord ?? (_gameRecord = new GameRecord()); }
        }

        public void Init()
        {
            // Keeps the player updating while the app is not focused.
            Application.runInBackground = true;
        }

        public void Tick(float deltaTimeInSecond)
        {
            InputDevice.Instance.Tick(deltaTimeInSecond);
        }

        public void FixedTick(float deltaTimeInSecond)
        {
        }
    }
}
