/*
 * Holds the player's game state and level rules as a singleton model. Init calls LoadData, which
 * reads tuning values from AppInfoConfig, binds Role to the SDK game record, applies a pending
 * level pass and refills the daily turntable count. Most other methods then change Role (level
 * progress, stars, TiLi and its recovery end time, items, scene and skin unlocks) and call
 * SaveData. Many of them also dispatch refresh signals on MainLogicSignalManager so views redraw.
 * Level layouts load from JSON text assets through a callback, and random helpers pick sprite
 * ranges, direction sequences and turntable slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Text;
using com.bribevex.Common;
using DG.Tweening;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK.RedPacket;
using strange.extensions.mediation.impl;

namespace com.bribevex.Context.Game.MainLogic
{
    public class MainLogicModel : Singleton<MainLogicModel>, IModelSingleton
    {
        public const int CellLength = 72;
        public const int MaxLength = 10;
        public const int EliminateCount = 3;
        /// <summary>
        /// Size of the ring of cell sprite indices that GetSpriteIndexs wraps around.
        /// </summary>
        public const int EveryTypeCount = 24;
        public const float LevelTime = 120f;
        public const float EliminateAddTime = 20f;
        /// <summary>
        /// Returned by MaxLevel; once Role.Level is above it, DataLevel switches to
        /// Role.RandomTargetLevel.
        /// </summary>
        public const int LevelCount = 600;

        /// <summary>
        /// Assigned in LoadData from the SDK game record, so it is null until Init or LoadData has
        /// run.
        /// </summary>
        public RoleSetting Role;
        public bool IsRandom;
        /// <summary>
        /// Level picked for replay; 0 means play the current Role.Level. DataLevel, NextLevel and
        /// SetStar all branch on it.
        /// </summary>
        public int SelectLevel;
        public LevelData LevelData;
        /// <summary>
        /// These three timestamps come from SystemTimeManager.ServerTime and are seeded in Init.
        /// LastShowInterstitalAdTime is also reset when the player reaches level 2.
        /// </summary>
        public long LastShowInterstitalAdTime;
        public long LastPassLevelRedPackagePlayFaceTime;
        public long LastPopupRedPackagePlayFaceTime;
        public bool IsCloseMoveRedPacket = false;
        /// <summary>
        /// These are parsed in LoadData from the three '|'-separated AppInfoConfig parameters. If
        /// the string does not split into exactly three parts, they keep their current values.
        /// </summary>
        public int SuccessNextRedPacketBombTime;
        public int FailedNextRedPacketBombTime;
        public int ChaPingIntervalTime;

        /// <summary>
        /// LoadData clears the guide flag on every load, so this holds again on each launch while
        /// the player is still on level 1.
        /// </summary>
        public bool BeginnerGuidFirstPlayGame => Role.Level == 1 && !Role.BeginnerGuidFirstPlayGameDone;

        /// <summary>
        /// Reads the skin entry at Role.CurrentSkinIndex + 1 in sUnlockLevelToIndexs, so skin index
        /// 0 reads entry 1. It combines that value with the element index into the cell sprite
        /// name.
        /// </summary>
        public string GetSpriteNameByIndex(int index)
        {
            int skin = TableTemplateRole.sUnlockLevelToIndexs[UnlockType.Skin][Role.CurrentSkinIndex + 1];
            return string.Format("Cell_{0}_{1}", skin, index);
        }
        /// <summary>
        /// Uses the same +1 lookup for the theme and returns the two background sprite names for
        /// that scene.
        /// </summary>
        public string[] GetBGSpriteName()
        {
            int skin = TableTemplateRole.sUnlockLevelToIndexs[UnlockType.Scene][Role.CurrentThemeIndex + 1];
            return new string[] { string.Format("lmage_ChangJing{0}_BG1", skin), string.Format("lmage_ChangJing{0}_BG2", skin) };
        }
        /// <summary>
        /// Returns chunkCount directions. Up to four are drawn in one call from the four
        /// directions. Past four, each extra pick is redrawn until it differs from the entry just
        /// before it. For example, chunkCount 6 gives four picks, then two more, each unlike its
        /// predecessor.
        /// </summary>
        public List<int> GetDirectionType(int chunkCount)
        {
            var all = new List<int> { DirectionEnumKind.Up, DirectionEnumKind.Down, DirectionEnumKind.Left, DirectionEnumKind.Right };
            if (chunkCount <= 4)
                return MathUtils.Random(all, chunkCount);
            var list = MathUtils.Random(new List<int>(all), 4);
            for (var i = 0; i < chunkCount - 4; i++)
            {
                var add = MathUtils.Random(all);
                while (add == list.Last())
                {
                    add = MathUtils.Random(all);
                }
                list.Add(add);
            }
            return list;
        }
        /// <summary>
        /// Priority is an explicit SelectLevel first, then RandomTargetLevel once Role.Level is
        /// beyond MaxLevel, then Role.Level. For example, Role.Level 601 with SelectLevel 0 returns
        /// RandomTargetLevel.
        /// </summary>
        public int DataLevel
        {
            get
            {
                if (SelectLevel != 0) return SelectLevel;
                if (Role.Level > MaxLevel)
                {
                    return Role.RandomTargetLevel;
                }
                return Role.Level;
            }
        }

        /// <summary>
        /// Groups levels in nines: 10 / 9f = 1.11, whose ceiling is 2, so levels 10 to 18 are stage
        /// 2.
        /// </summary>
        public int Stage => (int)Math.Ceiling(Role.Level / 9f);

        public int MaxLevel
        {
            get { return LevelCount; }
        }

        /// <summary>
        /// Compares DataLevel, not Role.Level, against MaxLevel.
        /// </summary>
        public bool IsPass => DataLevel > MaxLevel;

        public long RemainRecoverTiLiTime
        {
            get
            {
                // Time from now to the stored recovery end time, minus one, in the units returned
                // by GetCurrentTimeToTargerTime.
                return ManagerMediator.SystemTimeManager.GetCurrentTimeToTargerTime(Role.RecoverTiLiEndTime) - 1;
            }
        }


        /// <summary>
        /// LoadData runs first so that Role exists. The three timestamps then start at the current
        /// server time, so their intervals count from launch.
        /// </summary>
        public void Init()
        {
            LoadData();
            LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
            LastPassLevelRedPackagePlayFaceTime = ManagerMediator.SystemTimeManager.ServerTime;
            LastPopupRedPackagePlayFaceTime = ManagerMediator.SystemTimeManager.ServerTime;
        }
        public void Clear()
        {
        }
        #region IModelSingleton 接口

        public void OnLoadData()
        {

        }
        public void OnHumanLoginBefore()
        {

        }
        public void OnHumanLogin()
        {

        }
        public void OnHumanLoginAfter()
        {

        }
        public void AfterEnterHallScene()
        {
        }

        public void Tick(float deltaTimeInSecond)
        {
        }

        #endregion
        public void LoadData()
        {
            // Copies the TiLi recovery time and cap into GameConstantsConfig, which the TiLi
            // methods below read.
            ManagerMediator.ConfigManager.GameConstantsConfig.EveryoneTiLiRecoverTime = ConfigManager.AppInfoConfig.GetTiliTime();
            ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount = ConfigManager.AppInfoConfig.GetMaxTiLiCount();
            var parameters = ConfigManager.AppInfoConfig.Parameters().Split('|');
            if (parameters.Length == 3)
            {
                SuccessNextRedPacketBombTime = StringUtils.ToInt(parameters[0]);
                FailedNextRedPacketBombTime = StringUtils.ToInt(parameters[1]);
                ChaPingIntervalTime = StringUtils.ToInt(parameters[2]);
                LogManager.LogError("SuccessNextRedPacketBombTime", SuccessNextRedPacketBombTime);
                LogManager.LogError("FailedNextRedPacketBombTime ", FailedNextRedPacketBombTime);
                LogManager.LogError("ChaPingIntervalTime ", ChaPingIntervalTime);
            }
            else
            {
                LogManager.LogError("parameters.Length != 3", parameters.Length);
            }
            // The record's RoleId is set before Role is read from the SDK record.
            ManagerMediator.GameRecord.RoleId = 300;
            Role = UnitySDKManager.Instance.GameRecord.Role;
            // Clamps a stored level of 0 or less to 1, so lookups indexed by level - 1 stay valid.
            Role.Level = Mathf.Max(1, Role.Level);
            // A pass flagged in the saved record is applied now. The flag is cleared before
            // NextLevel so the pass is not replayed, and the result is saved.
            if (Role.IsPassLevel)
            {
                Role.IsPassLevel = false;
                NextLevel();
                SaveData();
            }

            InitTurntableTimes();

            Role.BeginnerGuidFirstPlayGameDone = false;
        }

        public void SaveData()
        {
            UnitySDKManager.Instance.GameRecord.Save();
        }
        public void ClearData()
        {
            UnitySDKManager.Instance.GameRecord.ClearRole();
        }
        /// <summary>
        /// Refills RemainTimesTurntable to 5 when the last stamp is not today, then stamps the
        /// current time on every call. The refill therefore happens only on the first call of a
        /// day.
        /// </summary>
        public void InitTurntableTimes()
        {
            if (!ManagerMediator.SystemTimeManager.IsToday(Role.LastTimeTurntable))
            {
                Role.RemainTimesTurntable = 5;
            }
            Role.LastTimeTurntable = ManagerMediator.SystemTimeManager.ServerTime;
        }

        /// <summary>
        /// Writes EditorLevelData rather than data taken from the argument. The level number fills
        /// the LevelConfigsResourcePath format under Assets/Resources, the same format
        /// LoadLevelByJson reads without that prefix.
        /// </summary>
        public void SaveLevelToJson(int level)
        {
            string filePath = string.Format(PathUtils.CombinePath("Assets/Resources", PathUtils.LevelConfigsResourcePath), level);
            byte[] src = System.Text.Encoding.UTF8.GetBytes(JsonUtil.ToJson(EditorLevelData, false));
            FileUtils.WriteAllBytes(filePath, src);
        }

        /// <summary>
        /// Loads the level's TextAsset through the resource loader and decodes its UTF-8 bytes with
        /// JsonUtility. callBack receives null when the asset is not found.
        /// </summary>
        public void LoadLevelByJson(int level, Action<LevelData> callBack)
        {
            var path = string.Format(PathUtils.LevelConfigsResourcePath, level);

            RSimpleResourceLoader<RTextAssetLoader, TextAsset>.Load(path, (b, asset) =>
            {
                if (!b)
                {
                    LogManager.LogError(path, " not exist !");
                    callBack?.Invoke(null);
                    return;
                }

                var data = JsonUtility.FromJson<LevelData>(Encoding.UTF8.GetString(asset.bytes, 0, asset.bytes.Length));
                if (callBack != null)
                {
                    callBack.Invoke(data);
                }
            }, false);
        }

        /// <summary>
        /// During a replay, SelectLevel advances and the method returns while it is still at or
        /// below Role.Level. For example, with Role.Level 10, SelectLevel 9 becomes 10 and returns,
        /// while SelectLevel 10 becomes 11 and Role.Level also rises to 11. Otherwise Role.Level
        /// increments, is reported, and RandomSelectLevel runs.
        /// </summary>
        public void NextLevel()
        {
            if (SelectLevel != 0)
            {
                SelectLevel += 1;
                if (SelectLevel <= Role.Level)
                {
                    return;
                }
            }
            Role.Level += 1;
            AllSDKManager.LevelChangeReport("Level", Role.Level.ToString());
            if (Role.Level == 2)
            {
                LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
            }
            RandomSelectLevel();
        }

        /// <summary>
        /// Acts only from Role.Level 600 onward. It redraws until the new target differs from the
        /// current RandomTargetLevel, so two levels in a row never get the same target.
        /// </summary>
        public void RandomSelectLevel()
        {
            if (Role.Level < MaxLevel)
                return;
            var random = RandomLevel();
            while (Role.RandomTargetLevel == random)
            {
                random = RandomLevel();
            }
            Role.RandomTargetLevel = random;
        }

        public int RandomLevel()
        {
            // The int overload of Range excludes its upper bound, so MaxLevel + 1 makes the result
            // 400 to 600 inclusive.
            return UnityEngine.Random.Range(400, MaxLevel + 1);
        }

        /// <summary>
        /// Pads LeverStarCounts with zeros up to Role.Level entries, so the current level has a
        /// slot. It then stores starCount at index level - 1 of the level being played, which is
        /// SelectLevel during a replay.
        /// </summary>
        public void SetStar(int starCount)
        {
            var level = SelectLevel == 0 ? Role.Level : SelectLevel;
            var dis = Role.Level - Role.LeverStarCounts.Count;
            if (dis > 0)
            {
                for (int i = 0; i < dis; i++)
                {
                    Role.LeverStarCounts.Add(0);
                }
            }
            if (level < 0 || level > Role.LeverStarCounts.Count)
            {
                LogManager.LogError("level < 0 || level > Role.LeverStarCounts.Count  Level: ", level);
                return;
            }
            Role.LeverStarCounts[level - 1] = starCount;
        }
        /// <summary>
        /// Returns 0 for level 0 or below and for levels with no stored entry yet.
        /// </summary>
        public int GetStar(int level)
        {
            if (level <= 0 || level > Role.LeverStarCounts.Count)
            {
                return 0;
            }
            return Role.LeverStarCounts[level - 1];
        }

        public Color[] Colors =
        {
            new Color(1, 0.5f, 0.5f, 1), new Color(1, 1, 0.5f, 1), new Color(0.5f, 1, 0.5f, 1),
            new Color(0.5f, 0.5f, 1, 1), new Color(1, 0.5f, 1, 1)
        };

        /// <summary>
        /// The level data that SaveLevelToJson serializes.
        /// </summary>
        public LevelData EditorLevelData = new LevelData();
        /// <summary>
        /// A negative change is taken from ExtraTiLi whenever some remains, leaving TiLi and its
        /// timer untouched. Otherwise TiLi changes and is capped at MaxTiLiCount. If the old
        /// recovery end time has already passed, the timer first restarts from now, then moves by
        /// changeCount units. Reaching the cap clears the timer to 0.
        /// </summary>
        public void SetTiLi(int changeCount)
        {
            var isExtraTiLi = changeCount < 0 && Role.ExtraTiLi > 0;
            if (isExtraTiLi)
            {
                Role.ExtraTiLi += changeCount;
            }
            else
            {
                Role.TiLi = Math.Min(Role.TiLi + changeCount, ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount);
            }
            if (Role.TiLi >= ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount)
            {
                Role.RecoverTiLiEndTime = 0;
            }
            else if (!isExtraTiLi)
            {
                if (Role.RecoverTiLiEndTime <= ManagerMediator.SystemTimeManager.ServerTime)
                {
                    Role.RecoverTiLiEndTime = ManagerMediator.SystemTimeManager.ServerTime;
                }
                // A negative change pushes the end later. For example, changeCount -2 with a
                // recovery time of 300 s adds 600000 ms.
                Role.RecoverTiLiEndTime = Role.RecoverTiLiEndTime - changeCount * ManagerMediator.ConfigManager.GameConstantsConfig.EveryoneTiLiRecoverTime * 1000L;
            }

            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.HallRefreshSignal.Dispatch();
            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.SettlementRefreshSignal.Dispatch();
            SaveData();
        }

        /// <summary>
        /// Rebuilds TiLi from the stored recovery end time. Within 1000 ms of the end, TiLi is full
        /// and the timer is cleared.
        /// </summary>
        public void SetTiLiAndStartRecoverTime()
        {
            if (Role.RecoverTiLiEndTime - ManagerMediator.SystemTimeManager.ServerTime <= 1000)
            {
                Role.TiLi = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount;
                Role.RecoverTiLiEndTime = 0;
                return;
            }

            // Missing units are the ceiling of the remaining ms, minus 1, in seconds divided by
            // the per-unit time. For example, 450000 ms left at 300 s per unit gives 449.999 / 300
            // = 1.5, ceiling 2, so TiLi = max - 2.
            int tiLiReturn = (int)Math.Ceiling((Role.RecoverTiLiEndTime - ManagerMediator.SystemTimeManager.ServerTime - 1) * 0.001f / ManagerMediator.ConfigManager.GameConstantsConfig.EveryoneTiLiRecoverTime);
            Role.TiLi = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount - tiLiReturn;
            if (Role.TiLi >= ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount)
            {
                Role.TiLi = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount;
                Role.RecoverTiLiEndTime = 0;
            }
        }

        /// <summary>
        /// Count is truncated to int. TiShi goes to HintCount, ShuaXin to RefreshCount, and id 4
        /// goes to TiLi through SetTiLi, or to ExtraTiLi when isExtra is set. Other ids change
        /// nothing but still save and dispatch the refresh signals.
        /// </summary>
        public void AddItem(int id, float count, bool isExtra = false)
        {
            switch (id)
            {
                case (int)ItemType.TiShi:
                    Role.HintCount += (int)count;
                    break;
                case (int)ItemType.ShuaXin:
                    Role.RefreshCount += (int)count;
                    break;
                case 4:
                    if (!isExtra)
                    {
                        SetTiLi((int)count);
                    }
                    else
                    {
                        Role.ExtraTiLi += (int)count;
                    }
                    break;
            }
            SaveData();
            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.HallRefreshSignal.Dispatch();
            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainRefreshSignal.Dispatch();
            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.SettlementRefreshSignal.Dispatch();
        }

        /// <summary>
        /// Picks typeCount consecutive indices on the 24-entry ring, shifted by a random offset
        /// from the last saved start. The offset runs from ceil(typeCount/2) up to 24 - typeCount -
        /// 1. For example, last start 20, typeCount 6 and offset 3 give start 23 and the result 23,
        /// 0, 1, 2, 3, 4.
        /// </summary>
        public List<int> GetSpriteIndexs(int typeCount)
        {
            var random = UnityEngine.Random.Range((int)Math.Ceiling(typeCount / 2f), EveryTypeCount - typeCount);
            var i = Role.LastRandomSkinIndex + random;
            if (i >= EveryTypeCount)
            {
                i -= EveryTypeCount;
            }
            // The start is saved so the next call shifts from it.
            Role.LastRandomSkinIndex = i;
            SaveData();
            var result = new List<int>();
            for (int index = i; index < i + typeCount; index++)
            {
                var j = index;
                if (j >= EveryTypeCount)
                {
                    j = j - EveryTypeCount;
                }
                result.Add(j);
            }
            return result;
        }

        /// <summary>
        /// Weighted draw over rows with positive weight. It takes a random value in [0,
        /// WeightTotle), adds up weights in table order, and returns TemplateId - 1 of the first
        /// row whose running sum exceeds the value. For example, weights 10, 20 and 30 with value
        /// 15 give sums 10 and then 30, so the second row wins.
        /// </summary>
        public int GetTurntableIndex(bool isExcludeRedpackage)
        {
            var result = -1;
            while (result == -1 || ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(result + 1).Weight <= 0)
            {
                var random = UnityEngine.Random.Range(0, TableTemplateZhuanPan.WeightTotle);
                var wight = 0;
                var isDone = false;
                ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateZhuanPan>((tableRow) =>
                {
                    if (tableRow.Weight <= 0)
                        return;
                    wight += tableRow.Weight;
                    if (!isDone && wight > random)
                    {
                        // A hit on ItemId 2 while excluding leaves result at -1, so the while loop
                        // draws again.
                        if (isExcludeRedpackage && tableRow.ItemId == 2)
                        {
                            isDone = true;
                            return;
                        }
                        result = tableRow.TemplateId - 1;
                        // isDone stops later rows from overriding the first hit, although the
                        // foreach still visits them.
                        isDone = true;
                    }
                }, null);
            }

            return result;
        }

        public enum UnlockType
        {
            Scene = 0,
            Skin = 1,
        }

        /// <summary>
        /// Checks the scene first and then the skin, so at most one unlock happens per call. Each
        /// check takes the last index whose level threshold in sUnlockDic is at or below
        /// Role.Level. For example, thresholds 1, 10 and 30 at level 12 give index 1.
        /// </summary>
        public UnlockType SetUnlockSceneAndSkin()
        {
            if (Role.CurrentMaxThemeIndex < TableTemplateRole.sUnlockDic[UnlockType.Scene].Count - 1)
            {
                var maxLevelIndex = 0;
                var dic = TableTemplateRole.sUnlockDic[UnlockType.Scene];
                for (int i = 0; i < dic.Count; i++)
                {
                    if (Role.Level >= dic[i])
                    {
                        maxLevelIndex = i;
                    }
                }
                // A scene unlock also switches CurrentThemeIndex to the new scene. The skin branch
                // below leaves CurrentSkinIndex unchanged.
                if (maxLevelIndex > Role.CurrentMaxThemeIndex)
                {
                    Role.CurrentThemeIndex = maxLevelIndex;
                    Role.CurrentMaxThemeIndex = maxLevelIndex;
                    if (!Role.SceneNewIndexs.Contains(Role.CurrentMaxThemeIndex))
                    {
                        Role.SceneNewIndexs.Add(Role.CurrentMaxThemeIndex);
                    }
                    SaveData();
                    Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainRefreshSignal.Dispatch();
                    return UnlockType.Scene;
                }
            }

            if (Role.CurrentMaxSkinIndex < TableTemplateRole.sUnlockDic[UnlockType.Skin].Count - 1)
            {
                var maxLevelIndex = 0;
                var dic = TableTemplateRole.sUnlockDic[UnlockType.Skin];
                for (int i = 0; i < dic.Count; i++)
                {
                    if (Role.Level >= dic[i])
                    {
                        maxLevelIndex = i;
                    }
                }

                if (maxLevelIndex > Role.CurrentMaxSkinIndex)
                {
                    Role.CurrentMaxSkinIndex = maxLevelIndex;
                    if (!Role.SkinNewIndexs.Contains(Role.CurrentMaxSkinIndex))
                    {
                        Role.SkinNewIndexs.Add(Role.CurrentMaxSkinIndex);
                    }
                    SaveData();
                    Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainSkinRefreshSignal.Dispatch();
                    return UnlockType.Skin;
                }
            }
            // Returned when neither type has a newly reached index.
            return TypeUtils.GetEnumInvalid<UnlockType>();
        }

        /// <summary>
        /// These two methods only clear the "new" mark and do not call SaveData.
        /// </summary>
        public void RemoveSkinNewIndex(int index)
        {
            if (!Role.SkinNewIndexs.Contains(index))
                return;
            Role.SkinNewIndexs.Remove(index);
        }
        public void RemoveSceneNewIndex(int index)
        {
            if (!Role.SceneNewIndexs.Contains(index))
                return;
            Role.SceneNewIndexs.Remove(index);
        }
    }

    /// <summary>
    /// Serializable set of transform values and a sprite for one question element.
    /// </summary>
    [Serializable]
    public class QuestionElementViewData
    {
        public Vector2 SizeDelta;
        public Vector3 LocalPostion;
        public Vector3 LocalScale;
        public Vector3 LocalEulerAngles;
        public Sprite Spirte;
    }
}
