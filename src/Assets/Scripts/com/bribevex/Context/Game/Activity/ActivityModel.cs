/*
 * Holds player state for the phone-chip draw: chip counts, sign-in data, and the daily video and
 * red-packet counters that decide how many draws remain. LoadData restores the counters from the
 * saved role record, or resets them on a new day. SetChouJiangNums recomputes remaining draws, and
 * SaveData writes back three values and saves.
 */
using System;
using com.bribevex.Common;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.Activity
{
    public class ActivityModel : Singleton<ActivityModel>,IModelSingleton
    {
        public int phoneSignDay;//当前签到天数
        public long phoneSignMs;//上一次签到MS
        public int PhoneChip;//当前手机标签碎片
        public int RedChip;//当前红包碎片
        public int phoneDrawCount;//当前手机碎片抽取次数
        public int ShowVideoCount;//今日观看视频抽奖次数
        public int OpenRedPacketCount;//今日打开红包数量
        public long LastGetChouJiangTime;//上次抽奖时间
        public int HaveChouJiangTimes;

        public void Init() {
            
        }
        public void LoadData()
        {
            RoleSetting roleSetting = UnitySDKManager.Instance.GameRecord.Role;
            LastGetChouJiangTime = roleSetting.LastGetChouJiangTime;
            // When the last draw was not today, the saved video and red-packet counts are
            // discarded and only the free daily draws are granted; phoneDrawCount is not
            // subtracted in this branch.
            if (!ManagerMediator.SystemTimeManager.IsToday(LastGetChouJiangTime))
            {
                ShowVideoCount = 0;
                OpenRedPacketCount = 0;
                HaveChouJiangTimes = ManagerMediator.ConfigManager.GameConstantsConfig.PHONE_EVERYDAY_FREE_CHANCE_NUM;
            }
            else
            {
                ShowVideoCount = roleSetting.ShowVideoCount;
                OpenRedPacketCount = roleSetting.OpenRedPacketCount;
                SetChouJiangNums();
            }
        }

        public void SetChouJiangNums()
        {
            GameConstantsConfig data = ManagerMediator.ConfigManager.GameConstantsConfig;
            // Computed as capped video draws, plus capped red-packet draws (integer division),
            // plus free draws, minus draws used. Example: 4 videos with a cap of 3 gives 3; 7
            // packets at 3 each gives 2 under a cap of 5; 1 free; 2 drawn: 3+2+1-2=4. The result
            // is not clamped, so it goes negative when phoneDrawCount exceeds the sum.
            HaveChouJiangTimes =
                Math.Min(ShowVideoCount, data.PHONE_EVERYDAY_VIDEO_CHANCE_NUM_MAX) + Math.Min(OpenRedPacketCount / data.PHONE_EVERYDAY_OPEN_RED_PACKET_NUM,
                    data.PHONE_UP_EVERYDAY_GAIN_CHANCE_NUM_MAX) + data.PHONE_EVERYDAY_FREE_CHANCE_NUM - phoneDrawCount;
        }

        public bool IsHaveVideoCount()
        {
            return ShowVideoCount < ManagerMediator.ConfigManager.GameConstantsConfig.PHONE_EVERYDAY_VIDEO_CHANCE_NUM_MAX;
        }

        public void SaveData()
        {
            // Only the draw time and the two daily counters are persisted; chip counts, sign-in
            // fields and phoneDrawCount are not written here.
            UnitySDKManager.Instance.GameRecord.Role.LastGetChouJiangTime = LastGetChouJiangTime;
            UnitySDKManager.Instance.GameRecord.Role.ShowVideoCount = ShowVideoCount;
            UnitySDKManager.Instance.GameRecord.Role.OpenRedPacketCount = OpenRedPacketCount;
            UnitySDKManager.Instance.GameRecord.Save();
        }
        public void Clear() {
        }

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

        public void AddItem(ItemType type, int count)
        {
            // Item types other than the two chip kinds are ignored, and count is added unchecked,
            // so a negative count lowers the total.
            switch (type)
            {
                case ItemType.RED_PACK_CHIP:
                    RedChip += count;
                    break;
                case ItemType.PHONE_CHIP:
                    PhoneChip += count;
                    break;
            }
        }
        
        public void InitMessage()
        {
            ChipHandleMessage.SendPhoneInitMsg(Singleton<MainLogicModel>.Instance.Role.Level);
        }

        public bool IsExistRedPoint()
        {
            // A red point shows when the last sign-in time is not today or at least one draw
            // remains.
            return !ManagerMediator.SystemTimeManager.IsToday(phoneSignMs) || HaveChouJiangTimes > 0;
        }
    }
}
