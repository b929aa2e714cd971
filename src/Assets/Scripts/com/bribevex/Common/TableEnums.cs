/*
 * Enums built from the name column of several tables, where each member's value is the Id of its
 * row in that table. Casting a member to int gives the key for a row lookup; TextDict does this
 * with TextDictType before calling IsTableContainsRow and GetTableData. SceneId and DayType have
 * no members. LanguageType has one member, so LanguageManager.LanguageTypeCount is 1.
 */
namespace com.bribevex.Common
{
    // 以表格名字列生成的枚举：值就是表格的Id

    /// <summary>
    /// audio表
    /// </summary>
    public enum AudioId
    {
        /// <summary>
        /// Each value is the row Id in the audio table, so renumbering a member points it at a
        /// different row.
        /// </summary>
        Button = 1,
        Close = 2,
        ItemGet = 3,
        TakeUpPart = 4,
        DownPart = 5,
        Eliminate = 6,
        Good = 7,
        Great = 8,
        Excellent = 9,
        Amazing = 10,
        Unbelievable = 11,
        SettlementSuccess = 12,
        StarLight = 13,
        StarBroken = 14,
        HongBaoLaiLa = 15,
        NormalBgm = 16,
    }

    /// <summary>
    /// sprite表
    /// </summary>
    public enum SpriteId
    {
        Image_GuanQia_GuanShu1 = 1,
        Image_GuanQia_GuanShu2 = 2,
        Image_GuanQia_GuanShu3 = 3,
        Image_GuanQia_StarBuy = 4,
        Image_GuanQia_StarBuy_black = 5,
        Image_GuanQia_Good = 6,
        Image_GuanQia_Great = 7,
        Image_GuanQia_Perfect = 8,
        Image_GuanQia_Amazing = 9,
        Image_JieSuan_ChengGong_XingXing1 = 10,
        Image_JieSuan_ShiBai_HeiXing1 = 11,
        Image_HuanBeiJing = 12,
        Image_HuanZhuTi = 13,
        /// <summary>
        /// Sprite Ids are row keys, not positions, so they need not be consecutive; from here on
        /// the values leave the 1–13 run.
        /// </summary>
        Image_HuanZhuTi_Title = 934,
        Image_HuanBeiJing_Title = 937,
        Image_Item_PhoneChip = 3009,
        Cell_1_1 = 1001,
        Cell_2_1 = 1025,
        Cell_3_1 = 1049,
    }

    /// <summary>
    /// text_dict表
    /// </summary>
    public enum TextDictType
    {
        Wan = 1,
        Yi = 2,
        DayName = 3,
        HourName = 4,
        MinuteName = 5,
        SecondsName = 6,
        WeekName = 7,
        TimeAgo = 8,
        Level2 = 9,
        LevelCount = 10,
        DiffLevelUpgrade = 11,
        Get = 12,
        GetItem = 13,
        Multiply = 14,
        Percent = 15,
        LookVideoGetTiLi = 16,
        LookVideoGetTiLiHint = 17,
        LookVidioGetItem = 18,
        TiLiFull = 19,
        TiLiUseUp = 20,
        PhoneExchangeTips = 21,
        PhoneFragmentNotEnoughDes = 22,
        PhoneNotLuckNumDes = 23,
        PhoneOpenRedPacketNumTaskDes = 24,
        PhoneProgressExchangeDes = 25,
        PhoneReceivedTitle = 26,
        PhoneRedPacketExchangeTips = 27,
        PhoneResidueDegreeTitle = 28,
        PhoneVideoLuckTitle = 29,
        PhoneVideoTaskDes = 30,
        DontPassAllLevel = 31,
    }

    /// <summary>
    /// item表的物品类型
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// These are item type codes and have gaps: ints 2 and 4 are not members, and IsEnumDefined
        /// returns false for them.
        /// </summary>
        TiShi = 1,
        ShuaXin = 3,
        PHONE_CHIP = 5,
        RED_PACK_CHIP = 6,
    }

    /// <summary>
    /// scene表的场景
    /// </summary>
    public enum SceneId
    {
    }

    public enum SceneType
    {
        Login = 0,
        Combat = 1,
    }

    public enum DayType
    {
    }

    /// <summary>
    /// language表的语言列
    /// </summary>
    public enum LanguageType
    {
        /// <summary>
        /// This is the only member, and its value 0 is also the default of
        /// LanguageManager.LanguageType, so that language is in use until something assigns
        /// another.
        /// </summary>
        SimplifiedChinese = 0,
    }
}
