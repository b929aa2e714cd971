/*
 * Per-role save data that GameRecord serializes to JSON under the role id. When no record exists,
 * GameRecord creates a new RoleSetting, so these initializers are a new role's starting values.
 */
using System.Collections.Generic;
using UnityEngine;


namespace com.bribevex.Common
{
    public class RoleSetting : JsonData
    {
        public int Level = 0;
        public int TargetLevel=0;
        public int RandomTargetLevel=0;
        public int TiLi=0;
        public int ExtraTiLi=0;
        public long RecoverTiLiEndTime=0;
        public int Gold=0;
        /// <summary>
        /// A fresh role starts with 3 hints and 3 refreshes, while every other counter starts at
        /// zero.
        /// </summary>
        public int HintCount = 3;
        public int RefreshCount =3;
        public int CurrentSkinIndex = 0;
        public int CurrentMaxSkinIndex = 0;
        public int CurrentThemeIndex = 0;
        public int CurrentMaxThemeIndex = 0;
        public int HighestIntegral = 0;
        /// <summary>
        /// The lists start empty rather than null on a newly constructed role.
        /// </summary>
        public List<int> RandomSceneMaskIds = new List<int>();
        public List<int> LeverStarCounts = new List<int>();
        public List<int> SkinNewIndexs = new List<int>();
        public List<int> SceneNewIndexs = new List<int>();
        public bool IsPassLevel = false;
        public bool FirstRedPackageIsGet = false;
        public bool FirstTurntableIsDone = false;
        public bool BeginnerGuidFirstPlayGameDone = false;
        public bool BeginnerGuidFirstGetSkinDone = false;
        public int RemainTimesTurntable = 0;
        public long LastTimeTurntable = 0;
        public int TurntableTotalCount = 0;
        public int TurntableCount = 0;
        public int LastRandomSkinIndex = 0;
        public int ShowVideoCount = 0;
        public int OpenRedPacketCount = 0;
        public long LastGetChouJiangTime = 0;
    }

}
