/*
 * Serializable client gameplay and presentation settings. They cover stage scroll padding, tank
 * shadow resource paths, arena rank layout, hall and draw-card camera and tank timings, story
 * timings, the beginner guide switch, default tank templates and skip limits. The only computed
 * member is the hall camera field of view, which is adjusted for the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace com.bribevex.Common
{
    [System.Serializable]
    public class ClientGameConfig : JsonData
    {
        #region Variables

        public float StageScrollViewContentExtraWidth;

        public float TankSpeedShaderValueRate;

        #region Path
        /// <summary>
        /// Twelve paths, one for each combination of base or turret, attack or defend, and morning,
        /// noon or dusk.
        /// </summary>
        public string TankBaseAttackMorningShadowResourcePath;
        public string TankTurretAttackMorningShadowResourcePath;
        public string TankBaseAttackNoonShadowResourcePath;
        public string TankTurretAttackNoonShadowResourcePath;
        public string TankBaseAttackDuskShadowResourcePath;
        public string TankTurretAttackDuskShadowResourcePath;
        public string TankBaseDefendMorningShadowResourcePath;
        public string TankTurretDefendMorningShadowResourcePath;
        public string TankBaseDefendNoonShadowResourcePath;
        public string TankTurretDefendNoonShadowResourcePath;
        public string TankBaseDefendDuskShadowResourcePath;
        public string TankTurretDefendDuskShadowResourcePath;
        #endregion

        public Vector2 ArenaRankPosFirst;

        public int ArenaRankPosWidth;

        public int ArenaRankPosHight;

        public float BattleReportMinSendIntervalTime;

        public float ModelHeadHeightOffset;

        public Vector2 ModelHeadUIIgnorePositionOffset;

        public Vector2 ModelHeadUpCombatUIOffset;

        public bool EnableBeginnerGuide;

        public string LoginAndHallFlagPath;

        /// <summary>
        /// The hall defaults are a fixed array while the specialisation defaults are a list; both
        /// come straight from serialized data.
        /// </summary>
        public int[] DefaultHallTankTemplateIds;

        public List<int> DefaultZhuanJingTankTemplateIds;

        public int DefaultTankJinJieLevel;

        public int DefaultShowTuZhuangTemplateId;

        public float HallCameraSwipeSpeedRate;

        public float HallCameraSwipeMoveTime;

        public float HallCameraFieldOfView;

        /// <summary>
        /// 全量升级能源坦克动画速度
        /// </summary>
        public float UITankMoveSpeed;

        public float HallTankAppearTime;
        public float HallTankMoveTime;

        public float DrawCardTankMoveTime;
        public float DrawCardTankMoveToStopPointTime;
        public float DrawCardTankStayTime;

        //剧情时间
        public float StoryOnePlayDelayTime;//出发延时
        public float StoryOnePlayTime;//进出场时间
        public float StoryOnePlayStayTime;//停留时间
        //剧情时间结束
        //交罚跳出指引
        public float JiaoFeiRewardShowTime;

        public float TankArrayTankRotationSpeed;

        public float WorldMapZoomSensitivity;

        /// <summary>
        /// Always adds ten times ScreenRatioDiff to HallCameraFieldOfView, with no over-scale check
        /// unlike the battle camera, so 60 with a difference of 0.2 gives 62.
        /// </summary>
        public float HallCameraAmendFieldOfView
        {
            get
            {
                return HallCameraFieldOfView + ManagerMediator.ScreenDevice.ScreenRatioDiff * 10;
            }
        }
        /// <summary>
        /// 第一场战斗playRound ID
        /// </summary>
        public int FirstBattlePlayRoundId;
        public int MingJiangBoxId;
        public int GlodBoxKeyId;

        #region Skip

        public int SkipVipLimit;

        public int ShiLianSkipVipLimit;

        public int RequestTickTime;
        #endregion

        #endregion Variables
    }
}
