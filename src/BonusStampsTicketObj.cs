/*
 * Fills one stamp tile in the stamp book from the stamp-book settings: name, image, rarity stars,
 * border, background, and a "+N" badge built from the stored stamp amount. When the stamp is shown
 * gray, the tile uses the collection's placeholder image and its button is disabled. Clicking a
 * tile opens the stamp panel for its collection and stamp. StampBookMethod offers static versions
 * of the image, star, frame and background setters for other views.
 */
using UnityEngine;

using Engine;
using Engine.GameDatas;
using Engine.Datas;

using Common.Net;
using Common.Data;
using Common.Settings;
using Common.Audio;

using UnityEngine.UI;
using HeavyDutyInspector;

public class BonusStampsTicketObj : MonoBehaviour
{
    [Comment("數量Tx")]
    public Text AmountTx;
    [Comment("名稱Tx")]
    public Text NameTx;
    [Comment("郵票圖")]
    public RawImage StampImg;
    [Comment("New Tip")]
    public GameObject NewTip;
    [Comment("郵票底圖")]
    public GameObject[] StampBg;
    [Comment("星星")]
    public GameObject[] Stars;
    [Comment("邊框")]
    public GameObject[] Frames;
    [Comment("紅色數量區")]
    public GameObject BSBar;

    private bool getFlag = false;
    public int _stampID;
    public int _collID;

    private bool _click;


    /// <summary>
    /// gray shows the collection's placeholder image and disables clicks, and newflg 1 shows the
    /// new tip. Name, stars, frame and background are set in either case.
    /// </summary>
    public void SetStampUI(int cid, int sid, bool gray = false, int newflg = 0)
    {
        _collID = cid;
        _stampID = sid;

        this.GetComponent<Button>().interactable = !gray;
        if (gray)
        {
            SetStampGrayImg(cid, StampImg);
            setAmount();
        }
        else
        {
            SetStampImg(cid, sid, StampImg);
            setAmount();
        }


        if (NewTip)
        {
            NewTip.SetActive(newflg == 1 ? true : false);
        }

        NameTx.text = CSSettingsV3.StampBook.Stamp[sid].Name;

        //星星數量
        SetStampStar(sid, Stars);

        //邊框
        SetStampFrame(sid, Frames);

        SetStampBg(sid, StampBg);
    }

    private void setAmount()
    {
        if (AmountTx)
        {

            // The amount counts every copy, so the badge shows only the extras. An amount of 3
            // displays "+2", while 1 or less hides the red bar and leaves the text unchanged.
            int amount = (int)GameDatasManager.Get<BonusStampsData>().GetStampDatas(_stampID).Amount;
            if (amount > 1)
            {
                string s = "+" + (amount - 1).ToString();
                AmountTx.text = s;
               
                setBSbar(true);
            }
            else
            {                
                setBSbar(false);
            }
        }
    }
    private void setBSbar(bool show)
    {
        if (BSBar)
        {
            BSBar.SetActive(show);
        }
    }


    /// <summary>
    /// Builds the path from the two-digit collection number and the stamp's two-digit image number;
    /// collection 3 with image 7 gives images/Other/BonusStamps/Slot03/Slot03_07_c.
    /// </summary>
    private void SetStampImg(int collectionID, int stampID, RawImage img)
    {
        string slot = "Slot" + collectionID.ToString("00");
        string stamp = CSSettingsV3.StampBook.Stamp[stampID].Img.ToString("00");
        img.ExSetTexture("images/Other/BonusStamps/" + slot + "/" + slot + "_" + stamp + "_c");
    }


    /// <summary>
    /// Image number 00 is the collection's placeholder.
    /// </summary>
    private void SetStampGrayImg(int collectionID, RawImage img)
    {
        string slot = "Slot" + collectionID.ToString("00");
        img.ExSetTexture("images/Other/BonusStamps/" + slot + "/" + slot + "_00_c");

    }

    /// <summary>
    /// Lights the first Rare stars and hides the rest; for example, Rare 2 shows stars 0 and 1.
    /// </summary>
    private void SetStampStar(int stampID, GameObject[] Stars)
    {
        int starNum = CSSettingsV3.StampBook.Stamp[stampID].Rare;
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < starNum);
        }
    }
    /// <summary>
    /// Only the object whose position equals the stamp's Border value stays active, and a value
    /// outside the array hides them all.
    /// </summary>
    private void SetStampFrame(int stampID, GameObject[] frames)
    {
        int frameIndex = CSSettingsV3.StampBook.Stamp[stampID].Border;
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i].SetActive(i == frameIndex);
        }
    }

    private void SetStampBg(int stampID, GameObject[] bgs)
    {
        int bgIndex = CSSettingsV3.StampBook.Stamp[stampID].Bonus;
        for (int i = 0; i < bgs.Length; i++)
        {
            bgs[i].SetActive(i == bgIndex);
        }
    }

    public void OnClick_Stamp()
    {
        CSAudio.Play(705);
        BonusStampsPanel.ShowUI(MainControl.NowCanvas, _collID, _stampID);
    }

}

public class StampBookMethod
{
    /// <summary>
    /// Unlike the tile's own method, this formats stampID itself as the image number instead of
    /// looking up the stamp's Img value.
    /// </summary>
    public static void SetStampImg(int collectionID, int stampID, RawImage imgBg)
    {
        string slot = "Slot" + collectionID.ToString("00");
        string stamp = stampID.ToString("00");
        imgBg.ExSetTexture("images/Other/BonusStamps/" + slot + "/" + slot + "_" + stamp + "_c");
    }


    public static void SetCollectionImg(int collectionID, RawImage imgBg)
    {
        string slot = "Slot" + collectionID.ToString("00");
        imgBg.ExSetTexture("images/Other/BonusStamps/" + slot + "/" + slot + "_00_c");
    }

    public static void SetStampStar(int stampID, GameObject[] Stars, bool gray = false)
    {
        int starNum = CSSettingsV3.StampBook.Stamp[stampID].Rare;
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < starNum);
        }
    }
    public static void SetStampFrame(int stampID, GameObject[] frames)
    {
        int frameIndex = CSSettingsV3.StampBook.Stamp[stampID].Border;
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i].SetActive(i == frameIndex);
        }
    }

    public static void SetStampBg(int stampID, GameObject[] bgs)
    {
        int bgIndex = CSSettingsV3.StampBook.Stamp[stampID].Bonus;
        for (int i = 0; i < bgs.Length; i++)
        {
            bgs[i].SetActive(i == bgIndex);
        }
    }


}
