/*
 * Fills one row of the win record list from a SlotWinRecordListData entry. The list type decides
 * which badge, level and index texts the row shows. Clicking the head picture opens the player's
 * profile. SetData must run before OnClick_HeadPic, because the click reads the entry that SetData
 * stored.
 */
using UnityEngine;
using UnityEngine.UI;

using Common.Settings;

using Engine.Utility;

//--------------------------------------------------------------------------------
/// <summary>
/// 排行榜
/// </summary>
//--------------------------------------------------------------------------------
public class SlotWinRecordListObj : MonoBehaviour
{
    // 排名徽章
    [HeavyDutyInspector.Comment("排名徽章", HeavyDutyInspector.CommentType.Info)]
    public Image ImgLv;

    // Lv
    [HeavyDutyInspector.Comment("等級(排名)", HeavyDutyInspector.CommentType.Info)]
    public Text TxLv;

    // Lv
    [HeavyDutyInspector.Comment("等級(排名)", HeavyDutyInspector.CommentType.Info)]
    public Text TxIndex;

    // Name
    [HeavyDutyInspector.Comment("名稱", HeavyDutyInspector.CommentType.Info)]
    public Text TxName;

    // UID
    [HeavyDutyInspector.Comment("名稱", HeavyDutyInspector.CommentType.Info)]
    public Text TxUID;

    // 錢
    [HeavyDutyInspector.Comment("贏分", HeavyDutyInspector.CommentType.Info)]
    public Text TxScore;

    // 時間
    [HeavyDutyInspector.Comment("時間", HeavyDutyInspector.CommentType.Info)]
    public Text TxTime;

    // 圖管理
    [HeavyDutyInspector.Comment("徽章圖片", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] pic;

    /// <summary>
    /// Holds the entry from the last SetData call; OnClick_HeadPic reads its Aid.
    /// </summary>
    private SlotWinRecordListData SingleData;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 資料
    /// </summary>
    //--------------------------------------------------------------------------------
    public void SetData(int nowType,SlotWinRecordListData data)
    {
        SingleData = data;


        // Types 1 and 2 are player rows with a UID line, and type 3 is an icon row.
        if (nowType <= 2)
        {
            if (nowType == 1)
            {
                // 徽章
                bool ison_lv = data.Index <= 3 && data.Index >= 1;
                // For type 1, ranks 1 to 3 get a badge sprite, and any other rank shows its number
                // as text.
                ImgLv.gameObject.SetActive(ison_lv);
                if (!ison_lv)
                {
                    TxLv.text = string.Empty;
                    TxIndex.text = data.Index.ToString();
                    ImgLv.gameObject.SetActive(false);
                }
                else
                {
                    TxLv.text = string.Empty;
                    // Index is 1-based, so rank 2 uses pic[1].
                    ImgLv.sprite = pic[data.Index - 1];
                }
            }
            else
            {
                ImgLv.gameObject.SetActive(false);
                // Type 2 shows the Lv string after a prefix from the string table and leaves the
                // index empty.
                TxLv.text = CSSettingsV3.String.Get(24509) + data.Lv;
                TxIndex.text = string.Empty;
            }
            TxUID.text = string.Format(CSSettingsV3.String.Get(27111), data.Aid);
           
        }
        else if(nowType == 3)
        {
            // 幸運轉盤 Aid 為圖示索引
            ImgLv.gameObject.SetActive(true);
            // Here Aid is an icon index, so pic needs more than Aid entries; for example, Aid 0
            // uses pic[0] and label string 102.
            ImgLv.sprite = pic[data.Aid];
            TxLv.text = CSSettingsV3.String.Get(102 + data.Aid);
        }

        //所有類別都會有
        {
            // 名稱
            TxName.text = data.Name;
            // 金額
            if (nowType == 1)
            {
                // For type 1, Win was already formatted with ExFormatNumberWithComma by
                // SlotWinRecordListData; other types wrap it in a template.
                TxScore.text = data.Win;
            }
            else
            {
                TxScore.text = string.Format(CSSettingsV3.String.Get(27133),data.Win);
            }
            TxTime.text =  data.TimeStr;
        }
    }

    public void OnClick_HeadPic()
    {
        // Opens the profile for the stored entry's Aid on the current canvas.
        CoroutineV2.Single(ProfilePanel.ShowUI(MainControl.NowCanvas,SingleData.Aid,string.Empty)).Start();
    }
}
