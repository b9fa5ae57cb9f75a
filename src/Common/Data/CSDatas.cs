/*
 * Registers the game's data classes by passing their types, in a fixed order, to the inherited
 * GameDatasManager Initialize. Other code reads these objects through GameDatasManager.Get, as
 * SingleAnnouncementImageData does with LoginData. So a data class used that way belongs in this
 * list, which ExInitialize supplies.
 */
using Engine.GameDatas;
using Engine.Stage;

namespace Common.Data
{
    public class CSDatas : GameDatasManager {

        public static void ExInitialize() {
            // Adding a new data class means adding its type to this array alongside the others.
            Initialize(new[] {
                typeof(LoginData),                  // 帳號
                typeof(UserData),                   // 玩家資料

                typeof(SlotData),                   // 機台資料
                typeof(MailData),                   // 郵件
                typeof(FriendData),                 // 玩家

                typeof(DailyAwardData),             // 每日禮包
                typeof(WheelAwardData),             // 小輪盤獎勳
                typeof(OnlineAwardData),            // 線上獎勵 (時間+遊玩時間)
                typeof(HourAwardData),              // 整點獎勵
                typeof(HourAwardData_Payment),      // 1A,3A整點獎勵
                typeof(IAPData),                    // 購物車-pay

                typeof(MarqueeData),                // 跑馬燈
                typeof(PopularizeData),             // 推廣
                typeof(RankData),                   // 排行
                typeof(MissionData),                // 任務
                typeof(DealData),                   // 每日優惠
                typeof(GiftData),                   // 禮包系統
                typeof(AnnouncementData),           // 公告
                typeof(BonusStampsData),            // 蓋印活動
            });
        }
    }
}
