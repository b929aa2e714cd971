/*
 * Plays sounds listed in the audio table. PlayAudio looks up the row for an AudioId and checks the
 * player's music or sound-effect switch for its group. Starting music first stops other music. The
 * clip is loaded from Resources and played on an AudioSource reserved for that id. Sources live on
 * one persistent object created on first use. Each id keeps its own source, so replaying an id
 * restarts it while other ids keep playing.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.Audio
{
    /// <summary>
    /// 声音管理器：按audio表播放声音，音乐与音效两组分别受设置开关控制
    /// </summary>
    public class AudioManager
    {
        /// <summary>
        /// 声音分组：音乐（背景音乐）与短音效
        /// </summary>
        public enum AudioSetType
        {
            Music,
            Short,
        }

        public class AudioTypeSource
        {
            /// <summary>
            /// audio表的声音类型
            /// </summary>
            public enum AudioType
            {
                Music,
                Effect,
                Voice,
            }

            public AudioType Type;
            public AudioSource Source;
        }

        private GameObject _root;
        private readonly Dictionary<AudioId, AudioTypeSource> _sources = new Dictionary<AudioId, AudioTypeSource>();

        public static AudioSetType GetAudioSetType(AudioTypeSource.AudioType audioType)
        {
            // Only Music maps to the music group; Effect and Voice both fall under Short, so the
            // sound-effect switch governs voice too.
            return audioType == AudioTypeSource.AudioType.Music ? AudioSetType.Music : AudioSetType.Short;
        }

        public void PlayAudio(AudioId audioId)
        {
            if (!ManagerMediator.DataManager.IsTableContainsRow<TableTemplateAudio>((int)audioId))
            {
                LogManager.LogError("audio表没有", audioId);
                return;
            }

            var template = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
            var setType = GetAudioSetType(template.AudioType);
            var system = ManagerMediator.GameRecord.System;
            // With the group switched off the call returns before stopping anything, so music
            // already playing keeps playing.
            if (setType == AudioSetType.Music ? !system.IsMusicOn : !system.IsSoundEffectOn)
            {
                return;
            }

            if (setType == AudioSetType.Music)
            {
                // Stopped before the clip loads, so a failed load still leaves the earlier music
                // stopped.
                StopAudio(AudioSetType.Music);
            }

            var clip = Resources.Load<AudioClip>(template.ResourcePath);
            if (null == clip)
            {
                LogManager.LogError("无法加载声音", template.ResourcePath);
                return;
            }

            var source = TouchSource(audioId, template.AudioType);
            source.Source.clip = clip;
            source.Source.loop = template.IsLoop;
            // A non-positive default volume means full volume; e.g. 0 gives 1, 0.6 stays 0.6.
            source.Source.volume = template.DefaultVolume > 0 ? template.DefaultVolume : 1;
            source.Source.Play();
        }

        /// <summary>
        /// 停止一组声音
        /// </summary>
        public void StopAudio(AudioSetType audioSetType)
        {
            // Only stops; clips stay assigned to their sources.
            foreach (var source in _sources.Values)
            {
                if (GetAudioSetType(source.Type) == audioSetType && null != source.Source)
                {
                    source.Source.Stop();
                }
            }
        }

        private AudioTypeSource TouchSource(AudioId audioId, AudioTypeSource.AudioType audioType)
        {
            // A destroyed root takes its sources with it, so the map is emptied before new sources
            // are added.
            if (null == _root)
            {
                _root = new GameObject(nameof(AudioManager));
                Object.DontDestroyOnLoad(_root);
                _sources.Clear();
            }

            AudioTypeSource source;
            if (!_sources.TryGetValue(audioId, out source))
            {
                source = new AudioTypeSource { Type = audioType, Source = _root.AddComponent<AudioSource>() };
                _sources.Add(audioId, source);
            }
            // Refreshed each call so StopAudio groups this source by the type last read from the
            // table.
            source.Type = audioType;
            return source;
        }
    }
}
