/*
 * Holds the after-login notice flag and a serialized picture list, handed out one at a time by a
 * cursor that wraps back to the start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace com.bribevex.Common
{
    [System.Serializable]
    public class AfficheAfterLoginConfig: JsonData
    {
        public bool IsShowAferLogin;

        [SerializeField]
        private List<NoticePictrues> _loginNoticePictures = null;

        private int _currentIndex;

        public List<NoticePictrues> GetNoticePictrues {get{ return _loginNoticePictures; } }


        /// <summary>
        /// With 2 pictures, calls return first, second, null, then first again, because reaching
        /// the end resets the cursor and yields null once.
        /// </summary>
        public NoticePictrues GetNoticePictrue() {

            if (_currentIndex >= GetNoticePictrues.Count) {
                _currentIndex = 0;
                return null;
            }
            return GetNoticePictrues[_currentIndex++];
        }
        [System.Serializable]
        public class NoticePictrues
        {
            public int Index;
            public string SpriteName;
        }
    }

}
