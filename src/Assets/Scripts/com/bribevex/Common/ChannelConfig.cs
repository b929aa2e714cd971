/*
 * Serializable channel settings: a channel id plus the third-party registration and server values
 * for that channel, with no logic.
 */
using System;
using UnityEngine;
namespace com.bribevex.Common
{
    [System.Serializable]
    public class ChannelConfig : JsonData
    {
        #region Variables

        public int ChannelID;

        public string FeiDouThirdRegF;
        public int FeiDouThirdRegGameId;
        public int FeiDouThirdRegServerId;
        public string FeiDouThirdRegKey;
        public string FeiDouServerBaseURL;
        #endregion Variables
    }
}
