/*
 * Holds battle tuning values read from serialized data: audio source settings, selectable combat
 * speed options, head-up UI offsets, effect timings, bullet flight paths and timings, camera field
 * of view and boss template ids. Only two members compute anything: the adjusted camera field of
 * view, and the speed option icon, which parses its text form on each read.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    public class BattleConfig : JsonData
    {
        public float AudioSouceSpatialBlend;
        public float AudioSouceMinDistance;
        public float AudioSouceMaxDistance;
        public CombatTimeScaleData[] CombatTimeScales;

        /// <summary>
        /// Uses the base field of view unchanged when the screen device reports IsOverScale.
        /// Otherwise it adds ten times ScreenRatioDiff, so a base of 40 with a difference of 0.3
        /// gives 43.
        /// </summary>
        public float CameraAmendFieldOfView {
            get {
                if (ManagerMediator.ScreenDevice.IsOverScale) {
                    return CameraBornFieldOfView;
                } else {
                    return CameraBornFieldOfView + ManagerMediator.ScreenDevice.ScreenRatioDiff * 10;
                }
            }
        }


        public float MingJiangCombatPlayTime;
        public float MingJiangCombatPlayOpenBackTime;

        public Vector2 TankHeadUpCombatUIOffset;
        public Vector2 TankHeadUpCombatUIDistance;
        public Vector2 TankHeadRightCombatUIOffset;
        public Vector2 TankHeadRightCombatUIDistance;
        public Vector2 TankHeadDownCombatUIOffset;

	    public float TankHeadRightShowTimeAfterUpOfAttributeAndBuff;
        public float TankBuffShowTimeAfterDamageOfHit;
        public float TankBuffShowTimeAfterAction;
        public float DifferentTypeBuffShowIntervalTime;
        public float TejihpTriggerShowIntervalTime;

        public float TankRotateSpeedBeforeFire;//开火之前坦克旋转需要的时间
        public float NonTankRotateSpeedBeforeFire;//非坦克开火 炮塔旋转速度
        public float ActionIntervalTime; //2个angelonfieldunit行动时间间隔

        public float SkillLiHuiDelayTime;//鸡血触发时延
        public float SkillLiHuiDurationTime;//鸡血持续时间

        public float BaoDouDurationTime;//暴斗特写持续时间

        public float SPGBulletAppearTimeAfterFire;//开炮发射柱锥 开火开始飞行
        public float NonSPGBulletAppearTimeAfterFire;//非开炮发射球 开火开始飞行 
        public float BossSPGBulletAppearTimeAfterFire;//非开炮发射球 开火开始飞行 

        public string SPGBulletFlyCurvyPrefabResourcePath;
        public string NonSPGBulletFlyCurvyPrefabResourcePath;
        public float SPGBulletFlyDurationTime;
        public float NonSPGBulletFlyDurationTime;

        public float BulletKeepTimeAfterHit;//被击中之后球体存在时间
        public float SPGBulletKeepTimeAfterHit;//被击中开炮柱锥体之后存在时间

        public string BaoJiCameraShakeResourcePath;
        public float BaoJiCameraShakeTime;

        public int CameraMotionExcuteCountPerFrame;//每帧转动多少次

        public float CameraBornFieldOfView;//相机初始视野

        public float NonTeXieDelayTime;//非特写触发等待时间

        public float NonTeXieActionDelayTime;//非特写行动间隔

        public int BossTemplateId;//boss战水晶坦克
        public int WorldBossTemplateId;//世界bossID

        public float[] DistanceFromSPGBulletFlyHighestPointToMuzzle;//开炮弹道最高点距离炮口距离

        public float CombatStartPreBuffPlayTime;//战斗前增益显示时长

        /// <summary>
        /// CombatTimeScale data
        /// </summary>
        [System.Serializable]
        public class CombatTimeScaleData
        {
            public float TimeScale;
            [SerializeField]
            private string _iconString;
            /// <summary>
            /// Cache that starts at the enum's invalid value. The getter overwrites it on every
            /// read, so the serialized string is what counts.
            /// </summary>
            private SpriteId _icon = TypeUtils.GetEnumInvalid<SpriteId>();
            public string ShowString;
            public int RequiredHumanLevel;
            public int RequiredVipLevel;
            /// <summary>
            /// Reads parse _iconString, passing the invalid enum value as the fallback. Writes
            /// store both the enum and its name, so the serialized text stays in step.
            /// </summary>
            public SpriteId Icon {
                get {
                    _icon = StringUtils.ToEnum(_iconString, TypeUtils.GetEnumInvalid<SpriteId>());
                    return _icon;
                }
                set {
                    _icon = value;
                    _iconString = value.ToString();
                }
            }
        }
    }
}
