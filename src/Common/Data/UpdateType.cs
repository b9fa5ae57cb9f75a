namespace Common.Data
{
    /// <summary>
    /// 子彈街廣告信息更新類型
    /// </summary>
    public enum UpdateAdType
    {
        /// <summary>
        /// 完整信息
        /// </summary>
        Done,

        /// <summary>
        /// 時間更新
        /// </summary>
        Time
    }

    /// <summary>
    /// 公告信息更新類型
    /// </summary>
    public enum UpdateAnnouncementType
    {
        /// <summary>
        /// 大廳公告
        /// </summary>
        Lobby
    }

    /// <summary>
    /// 百家樂資訊更新類型
    /// </summary>
    public enum UpdateBaccaratType
    {
        /// <summary>
        /// 百家樂狀態
        /// </summary>
        BaccaratState = 0,

        /// <summary>
        /// 百家樂其它玩家下注
        /// </summary>
        BaccaratOtherChip = 1,

        /// <summary>
        /// 百家樂其它玩家取消下注
        /// </summary>
        BaccaratOtherCancel = 2,

        /// <summary>
        /// 百家樂結果
        /// </summary>
        BaccaratResult = 3,

        /// <summary>
        /// 百家樂現金改變
        /// </summary>
        BaccaratMoneyChange = 4,

        /// <summary>
        /// 百家樂初始化的資料
        /// </summary>
        BaccaratInit = 5,
    }

    /// <summary>
    /// 每日奖励信息更新类型
    /// </summary>
    public enum UpdateDailyAwardType
    {
        /// <summary>
        /// 时间更新
        /// </summary>
        Time,
    }

    /// <summary>
    /// 更新牌桌信息類型
    /// </summary>
    public enum UpdateDealType
    {
        /// <summary>
        /// 更新牌桌
        /// </summary>
        UpdateDeal,

        /// <summary>
        /// 時間更新
        /// </summary>
        UpdateTime
    }

    /// <summary>
    /// 好友信息更新類型
    /// </summary>
    public enum UpdateFriendType
    {
        /// <summary>
        /// 更新好友列表
        /// </summary>
        List,

        /// <summary>
        /// 可加好友列表
        /// </summary>
        CheckList,

        /// <summary>
        /// 可加好友狀態
        /// </summary>
        CheckState,

        /// <summary>
        /// 上線狀態
        /// </summary>
        Online,

        /// <summary>
        /// 玩家FB資料
        /// </summary>
        FBGot,
    }

    /// <summary>
    /// 禮物信息更新類型
    /// </summary>
    public enum UpdateGiftType
    {
        /// <summary>
        /// 完整信息
        /// </summary>
        Data
    }

    /// <summary>
    /// 轉盤信息更新類型
    /// </summary>
    public enum UpdateGoldenWheelType
    {
		/// <summary>
		/// 時間更新
		/// </summary>
		Time
    }

    /// <summary>
    /// 時禮包信息更新類型
    /// </summary>
    public enum UpdateHourAwardType
    {
        /// <summary>
        /// 狀態
        /// </summary>
        State,

        /// <summary>
        /// 時間
        /// </summary>
        Time
    }

    /// <summary>
    /// 直購信息更新類型
    /// </summary>
    public enum UpdateIAPType
    {
        /// <summary>
        /// 狀態
        /// </summary>
        State
    }

    /// <summary>
    /// 登入及初始化信息更新類型
    /// </summary>
    public enum UpdateLoginData
    {
        /// <summary>
        /// 註冊完成
        /// </summary>
        MailRegister,

        /// <summary>
        /// 電話註冊
        /// </summary>
        PhoneRegister,

        /// <summary>
        /// FB註冊
        /// </summary>
        FBRegister,

        /// <summary>
        /// 完整的登入資料
        /// </summary>
        Consumer,

        /// <summary>
        /// 客製化註冊
        /// </summary>
        CustomAccount,

        /// <summary>
        /// 完整玩家
        /// </summary>
        BecomeFullMember,

        /// <summary>
        /// 更新成就
        /// </summary>
        UpdateAchievement,

        /// <summary>
        /// 整點禮物
        /// </summary>
        UpdateHourAwardData,
    }

    /// <summary>
    /// 信箱信息更新類型
    /// </summary>
    public enum UpdateMailType
    {
        /// <summary>
        /// 完整信息
        /// </summary>
        State,

        /// <summary>
        /// 選擇超連結
        /// </summary>
        Select,

        /// <summary>
        /// 時間更新
        /// </summary>
        Time,

        /// <summary>
        /// 領取獎勵
        /// </summary>
        Receive
    }

    /// <summary>
    /// 跑馬燈信息更新類型
    /// </summary>
    public enum UpdateMarqueeType
    {
        /// <summary>
        /// 取得跑馬燈事件
        /// </summary>
        Receive
    }

    /// <summary>
    /// 任務信息更新類型
    /// </summary>
    public enum UpdateMissionType
    {
        /// <summary>
        /// 新手任務完成
        /// </summary>
        StarterMissionComplete,

        /// <summary>
        /// 新手任務更新時間
        /// </summary>
        StarterMissionTime,

        /// <summary>
        /// 新手任務過期
        /// </summary>
        StarterMissionExpired,

        /// <summary>
        /// 日常任務進度
        /// </summary>
        DailyMissionUpdateProgress,

        /// <summary>
        /// 常規任務
        /// </summary>
        ProgressUpdate,
    }

    /// <summary>
    /// 線上禮物信息更新類型
    /// </summary>
    public enum UpdateOnlineAwardType
    {
        /// <summary>
        /// 狀態
        /// </summary>
        State,

        /// <summary>
        /// 時間
        /// </summary>
        Time
    }

    /// <summary>
    /// 推廣玩家信息更新類型
    /// </summary>
    public enum UpdatePopularizeType
    {
        /// <summary>
        /// 完整信息
        /// </summary>
        Done,

        /// <summary>
        /// 領取時間更新
        /// </summary>
        Time,
    }

    /// <summary>
    /// 輪盤信息更新類型
    /// </summary>
    public enum UpdateRouletteType
    {
        /// <summary>
        /// 輪盤狀態
        /// </summary>
        RouletteState = 0,

        /// <summary>
        /// 輪盤其它玩家下注
        /// </summary>
        RouletteOtherChip = 1,

        /// <summary>
        /// 輪盤其它玩家取消下注
        /// </summary>
        RouletteOtherCancel = 2,

        /// <summary>
        /// 輪盤結果
        /// </summary>
        RouletteResult = 3,

        /// <summary>
        /// 輪盤現金改變
        /// </summary>
        RouletteMoneyChange = 4
    }

    /// <summary>
    /// 骰寶信息更新類型
    /// </summary>
    public enum UpdateSicboType
    {
        /// <summary>
        /// 骰寶狀態
        /// </summary>
        SicboState,

        /// <summary>
        /// 骰寶其它玩家下注
        /// </summary>
        SicboOtherChip,

        /// <summary>
        /// 骰寶其它玩家取消下注
        /// </summary>
        SicboOtherCancel,

        /// <summary>
        /// 骰寶結果
        /// </summary>
        SicboResult,

        /// <summary>
        /// 骰寶現金改變
        /// </summary>
        SicboMoneyChage
    }

    /// <summary>
    /// Slot(式)信息更新類型
    /// </summary>
    public enum UpdateSlotType
    {
        /// <summary>
        /// 更新JP
        /// </summary>
        JP,
    }

    /// <summary>
    /// 樂透章信息更新類型
    /// </summary>
    public enum UpdateStampsType
    {
        /// <summary>
        /// HUD樂透章清單更新
        /// </summary>
        UpdateUseList,

        /// <summary>
        /// 遊戲結束後章更新
        /// </summary>
        UpdateAfterRoller,

        /// <summary>
        /// 呼叫領取遊戲
        /// </summary>
        CallStampGetPanel,

        /// <summary>
        /// 清除遊戲方塊
        /// </summary>
        ClearStampPanl,

        /// <summary>
        /// 顯示樂透中獎畫面
        /// </summary>
        ShowRollerReward,

        /// <summary>
        /// 滑鼠移到icon上的提示更新
        /// </summary>
        UpdataIconBonusTip,

        /// <summary>
        /// 滑鼠移到書本的提示文字更新
        /// </summary>
        UpdataBookBonusTip,

        /// <summary>
        /// OpenPanl has the implicit value 7, one after UpdataBookBonusTip.
        /// </summary>
        OpenPanl,
    }

    /// <summary>
    /// 桌次信息更新類型
    /// </summary>
    public enum UpdateTableType
    {
        /// <summary>
        /// 桌次表情通知
        /// </summary>
        TableEmoji,

        /// <summary>
        /// 桌次踢人通知
        /// </summary>
        TableKick,

        /// <summary>
        /// 桌次歡迎語
        /// </summary>
        TableInByAry,

        /// <summary>
        /// 桌次歡迎語
        /// </summary>
        TableInByJson,

        /// <summary>
        /// 桌次歡告別語
        /// </summary>
        TableOut
    }

    /// <summary>
    /// 許願信息更新類型
    /// </summary>
    public enum UpdateWheelAwardType
    {
        /// <summary>
        /// 時間更新
        /// </summary>
        Time
    }

    /// <summary>
    /// 排行榜分頁類別
    /// </summary>
    public enum RankTabType
    {
        /// <summary>
        /// 本週最高贏
        /// </summary>
        HightestWinThisWeek = 1,
        /// <summary>
        /// 上週最高贏
        /// </summary>
        HightestWinLastWeek = 2,
        /// <summary>
        /// The values start at 1, so default(RankTabType) is 0 and matches no named tab.
        /// </summary>
        Money = 3,
        /// <summary>
        /// 成就
        /// </summary>
        Achievement = 4
    }

    /// <summary>
    /// 領取獎勵狀態
    /// </summary>
    public enum ReceiveType
    {
        /// <summary>
        /// 尚未開放
        /// </summary>
        NOOPEN = 0,

        /// <summary>
        /// 開放中
        /// </summary>
        OPEN = 1,

        /// <summary>
        /// 可領取
        /// </summary>
        DONE = 2,

        /// <summary>
        /// 已領取
        /// </summary>
        RECEIVED = 3
    }
}
