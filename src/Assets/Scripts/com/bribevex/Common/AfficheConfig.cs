/*
 * Holds the before-login notice flag and one serialized notice list, which two properties split by
 * each entry's IsBeforeLogin value. Each read builds a fresh list in stored order, so callers may
 * change the result without touching the config.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace com.bribevex.Common
{
    [System.Serializable]
    public class AfficheConfig : JsonData
    {
        public bool IsShowBeforeLogin;

        [SerializeField]
        private List<NoticeInfo> _loginNoticeinfos = null;


        public List<NoticeInfo> GetBeforeLoginNoticeInfos
        {
            get
            {
                List<NoticeInfo> noticeInfos = new List<NoticeInfo>();

                for (int i = 0; i < _loginNoticeinfos.Count;i++)
                {
                    // Only 1 counts as before login and only 0 as after login, so an entry holding
                    // 2 appears in neither property.
                    if (_loginNoticeinfos[i].IsBeforeLogin == 1) {
                        noticeInfos.Add(_loginNoticeinfos[i]);
                    }
                }

                return noticeInfos;
            }
        }

        public List<NoticeInfo> GetAferLoginNoticeInfos
        {
            get
            {
                List<NoticeInfo> noticeInfos = new List<NoticeInfo>();

                for (int i = 0; i < _loginNoticeinfos.Count; i++)
                {
                    if (_loginNoticeinfos[i].IsBeforeLogin == 0)
                    {
                        noticeInfos.Add(_loginNoticeinfos[i]);
                    }
                }

                return noticeInfos;
            }
        }


        [System.Serializable]
        public class NoticeInfo
        {
            public int Index;
            public string Name;
            public string Content;
            public int IsGongHao;
            public int IsBeforeLogin;
        }
    }

}
