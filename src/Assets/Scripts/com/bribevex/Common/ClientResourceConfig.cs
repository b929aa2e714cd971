/*
 * Serializable switches for asset bundle loading, at runtime and in the editor, and for resource
 * logging.
 */
using System;
using UnityEngine;
namespace com.bribevex.Common
{
    [System.Serializable]
    public class ClientResourceConfig : JsonData
    {
        #region Variables

        public bool IsLoadAssetBundle;

        public bool IsEditorLoadAssetBundle;
        public bool IsShowLog;

        #endregion Variables
    }
}
