/*
 * Fills one row of a ranking list from a RankListData. It sets the rank badge or number, level,
 * name, flag and score, and for the ThisWeekHighestWin type also the weekly reward. Which score
 * block is visible depends on the current tab in the shared RankData, not on this row. The
 * Facebook picture arrives asynchronously, and the callback checks that the row still shows the
 * same FBID before applying it.
 */
using UnityEngine;
using System;
using Common.Data;
using Engine.GameDatas;
using UnityEngine.UI;
using Common;
using Engine.Facebook;
using Common.Settings;
using Cyrevio.UI;


public class RankListObj : MonoBehaviour
{
    public enum RankListObjType
    {
        ThisWeekHighestWin,
        Other,
    }

    public RankListObjType Type;

    [HeavyDutyInspector.Comment("排名徽章", HeavyDutyInspector.CommentType.Info)]
    public Image ImgIndex;
    [HeavyDutyInspector.Comment("排名文字", HeavyDutyInspector.CommentType.Info)]
    public Text TxIndex;
    [HeavyDutyInspector.Comment("等級文字", HeavyDutyInspector.CommentType.Info)]
    public Text TxLv;
    [HeavyDutyInspector.Comment("國家", HeavyDutyInspector.CommentType.Info)]
    public Image ImgCountry;
    [HeavyDutyInspector.Comment("FB好友頭像", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIFBHead;
    [HeavyDutyInspector.Comment("玩家名稱", HeavyDutyInspector.CommentType.Info)]
    public Text TxName;
    [HeavyDutyInspector.Comment("分數元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject ObjScore;
    [HeavyDutyInspector.Comment("分數文字", HeavyDutyInspector.CommentType.Info)]
    public Text TxScore;
    [HeavyDutyInspector.Comment("金幣分數元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject ObjCoinScore;
    [HeavyDutyInspector.Comment("金幣分數文字", HeavyDutyInspector.CommentType.Info)]
    public Text TxCoinScore;
    [HeavyDutyInspector.Comment("成就分數元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject AchievementScoreObj;
    [HeavyDutyInspector.Comment("成就分數文字", HeavyDutyInspector.CommentType.Info)]
    public Text TxAchievementScore;

    [HeavyDutyInspector.Comment("排行獎勵Icon", HeavyDutyInspector.CommentType.Info)]
    public Image AwardIcon;
    [HeavyDutyInspector.Comment("排行獎勵文字", HeavyDutyInspector.CommentType.Info)]
    public Text TxAward;
    [HeavyDutyInspector.Comment("徽章圖片", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] pic;

    /// <summary>
    /// Kept so the head click and the picture callback use the data this row was last given.
    /// </summary>
    private RankListData SingleData;

    public bool IsSelf
    {
        get;
        private set;
    }

    public void SetData(RankListData data, bool bShowCoin = false)
    {
        // IsSelf compares the row's AID string with the signed-in user's Aid converted to a
        // string.
        IsSelf = (data.AID == GameDatasManager.Get<UserData>().Aid.ToString());
        this.SingleData = data;
        

        // INDEX 1 to 3 shows pic[INDEX-1] with empty text. A higher positive INDEX shows the
        // number, and 0 or a negative value shows "-" as an unranked entry.
        bool bRankActive = data.INDEX <= 3 && data.INDEX >= 1;
        ImgIndex.gameObject.SetActive(bRankActive);
        if (!bRankActive)
        {
            if (data.INDEX > 0)
            {
                
                TxIndex.text = data.INDEX.ToString();
            }
            else
            {
                TxIndex.text = "-";
            }
            ImgIndex.sprite = null;
        }
        else
        {
            TxIndex.text = string.Empty;
            ImgIndex.sprite = pic[data.INDEX - 1];
        }


        TxLv.text = data.LV().ToString();
        TxName.text = data.NAME;
        ImgCountry.gameObject.SetActive(true);
        MainControl.Instance.MainSourceManager.NationalFlag.Set(ImgCountry, data.FLAG, false);

        if (Type == RankListObjType.ThisWeekHighestWin)
        {
            TxScore.text = data.SCORE.ExFormatNumberWithComma();
       

            // Unranked rows hide the reward icon and show "-". Ranked rows read AwardResource
            // element 0 as the icon's resource type and element 2 as the amount, so for example an
            // amount of 12000 shows as "12,000".
            if (data.INDEX <= 0)
            {
                AwardIcon.gameObject.SetActive(false);
                TxAward.text = "-";
            }
            else
            {
                MainControl.SourceManager.ResourceItemIcon.Set(AwardIcon, data.AwardResource[0].IntValue, false);
                TxAward.text = data.AwardResource[2].IntValue.ExFormatNumberWithComma();
            }
            
        }
        else
        {
            // The same score goes into all three texts; the lines below decide which block is
            // visible.
            TxScore.text = data.SCORE.ExFormatNumberWithComma();
            TxCoinScore.text = data.SCORE.ExFormatNumberWithComma();
            TxAchievementScore.text = data.SCORE.ExFormatNumberWithComma();
        }

        // Exactly one block is visible: the coin block for the Money tab, the achievement block
        // for the Achievement tab, and the plain score block for every other tab.
        bool bIsCoin = GameDatasManager.Get<RankData>().NowType == RankTabType.Money; ;
        ObjCoinScore.SetActive(GameDatasManager.Get<RankData>().NowType == RankTabType.Money); ;
        ObjScore.SetActive(GameDatasManager.Get<RankData>().NowType != RankTabType.Money && GameDatasManager.Get<RankData>().NowType != RankTabType.Achievement);
        AchievementScoreObj.SetActive(GameDatasManager.Get<RankData>().NowType == RankTabType.Achievement);

        UpdatePic();
    }

    public void OnClick_HeadPic()
    {
        // Convert.ToInt32 throws a FormatException if AID is not a number.
        CoroutineV2.Single(ProfilePanel.ShowUI(MainControl.NowCanvas, System.Convert.ToInt32(SingleData.AID), SingleData.FBID)).Start();
    }


    private void UpdatePic()
    {

        // An empty or "0" FBID means there is no Facebook picture, so the head image is hidden.
        if (SingleData.FBID != string.Empty && SingleData.FBID != "0" && UIFBHead != null)
        {
            FacebookManager.GetUserPicture(SingleData.FBID, UIFBHead, 150, 150, UpdateFBPicture);
        }
        else
        {
            UIFBHead.gameObject.SetActive(false);
        }
        

    }

    private void UpdateFBPicture(string fbid, RawImage img, Texture2D texture)
    {
        // This drops a callback that belongs to an FBID the row no longer shows, and drops it if
        // the image is gone.
        if (SingleData.FBID != fbid || img == null)
        {
            return;
        }
        img.texture = texture;
        img.enabled = true;
        img.gameObject.SetActive(true);
    }
}
