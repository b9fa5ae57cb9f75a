/*
 * Helper types for a live table scene. PBStreamVideoPlayer builds a MediaPlayerCtrl object under a
 * container and keeps its coroutine alive until Update sees the stream end or StopAndUnload is
 * called. TableSeat converts server seat numbers to screen slots so the local user always occupies
 * the last slot, and stores seat positions and player data by slot. CommonData keeps chip price
 * levels plus per-bet weights and running bet totals. TableChipObj and TableSeatObj render chip
 * values and a seat's name, money, win amount and Facebook picture.
 */
using UnityEngine;

using System.Collections;

using Engine;


using Engine.GameDatas;

using System;

using System.Collections.Generic;


using UnityEngine.UI;


using Common.Settings;

using Common.Data;



using HeavyDutyInspector;

#region 子物件

/// <summary>

/// 直播流影片播放子物件，需要有rect以利設定位置

/// </summary>

[RequireComponent(typeof(RectTransform))]

public class PBStreamVideoPlayer : MonoBehaviour {

  [Header("Video容器")]

  public GameObject videoContainer;

  [Header("Skip面板")]

  public GameObject skipPanel;

  private MediaPlayerCtrl _player;

  private bool _playing = false;

  /// <summary>
  /// Set only after the player has reported PLAYING, so an END state seen before playback starts
  /// does not end the wait loop.
  /// </summary>
  private bool _checkEnd = false;

  private bool _needHang = false;

  [Header("播放結束後停留秒數")]

  public float hangAfterPlayEnd = 2.0f;

  [Header("播放器大小")]

  public Vector2 playerSize = new Vector2(1280, 800);



  public void Play(string streamUrl) {

    // A second call while a stream is playing is ignored.
    if (_playing)

      return;

    StartCoroutine(PlayAsync(streamUrl));

  }



  public IEnumerator PlayAsync(string streamUrl) {

    // Once a player exists, later calls do nothing until StopAndUnload has destroyed it and
    // cleared _player, even if the previous stream already ended.
    if (_player != null) {

      yield break;

    }

    var go = new GameObject("VideoPlayer"

      , typeof(RectTransform)

      , typeof(RawImage)

      , typeof(MediaPlayerCtrl)

    );



    go.transform.SetParent(videoContainer.transform, false);



    var rect = (RectTransform)go.transform;

    rect.sizeDelta = new Vector2(playerSize.x, playerSize.y);

    rect.rotation = Quaternion.AngleAxis(270, Vector3.forward);



    _player = go.GetComponent<MediaPlayerCtrl>();

    _player.m_bFullScreen = true;

    // The new object, which carries a RawImage, is its own render target.
    _player.m_TargetMaterial = new GameObject[1] {

      go

    };

    _player.m_strFileName = streamUrl;

    _player.m_bAutoPlay = true;



    _checkEnd = false;

    _playing = true;

    _needHang = true;

    if (skipPanel != null) {

      skipPanel.SetActive(true);

    }



    // Update clears _playing on END after PLAYING, and StopAndUnload clears it too, so either one
    // ends this loop.
    while (_playing) {

      yield return null;

    }



    // StopAndUnload clears _needHang, so a manual stop skips the hang delay and hides the skip
    // panel on the next frame.
    if (_needHang && hangAfterPlayEnd > 0f) {

      yield return new WaitForSeconds(hangAfterPlayEnd);

    }



    if (skipPanel != null) {

      skipPanel.SetActive(false);

    }

  }



  public void StopAndUnload() {

    if (_player == null)

      return;

    _player.Stop();

    _player.UnLoad();

    Destroy(_player.gameObject);

    _player = null;

    _playing = false;

    _needHang = false;

  }



  void Update() {

    if (_playing) {

      if (!_checkEnd && _player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {

        _checkEnd = true;

      }

      if (_checkEnd && _player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END) {

        _playing = false;

      }

    }

  }

}



/// <summary>
/// Real seats are server seat numbers and screen seats are slots on the table layout. The local
/// user's real seat is always drawn in the last slot, and the other players shift down to fill the
/// gap.
/// </summary>
public class TableSeat {



  private Vector2[] seatPos;

  private PlayerData[] playerDatas;

  public int userRealSeat = 0;



  public int MaxPlayerNum {

    get;

    private set;

  }



  public Vector2 GetSeatPosByScreenSeat(int screenSeat) {

    return seatPos[screenSeat];

  }



  public Vector2 GetSeatPosByRealSeat(int realSeat) {

    int screenSeat = GetScreenSeat(realSeat);

    return GetSeatPosByScreenSeat(screenSeat);

  }



  public void SetData(ChipGameType type) {

    if (type == ChipGameType.Card) {



      // The first four positions are on the left edge and the rest on the right. The last index is
      // the user's slot.
      MaxPlayerNum = 9;

      playerDatas = new PlayerData[9];

      seatPos = new Vector2[9] {

        new Vector2(-638,88),

        new Vector2(-638,-22 ),

        new Vector2(-638,-131),

        new Vector2(-638, -241  ),

        new Vector2( 638 ,201 ),

        new Vector2( 638, 91 ),

        new Vector2( 638 ,-20  ),

        new Vector2( 638 ,-129 ),

        new Vector2( 638, -245 )

      };

    }

    else if (type == ChipGameType.Galaxy) {



      MaxPlayerNum = 9;

      playerDatas = new PlayerData[9];

      seatPos = new Vector2[9] {

          new Vector2(-638,88),

          new Vector2(-638,-21 ),

          new Vector2(-638,-130),

          new Vector2(-638, -239  ),

          new Vector2( 638 ,208 ),

          new Vector2( 638, 97 ),

          new Vector2( 638 ,-14  ),

          new Vector2( 638 ,-124 ),

          new Vector2( 640, -235 )

      };

    }

    else if (type == ChipGameType.Roulette) {

      MaxPlayerNum = 8;

      playerDatas = new PlayerData[8];

      seatPos = new Vector2[8] {

        new Vector2(-617,94),

        new Vector2(-617,-15),

        new Vector2(-617,-124),

        new Vector2(-617,-233),

        new Vector2( 613 ,200 ),

        new Vector2( 613, 88 ),

        new Vector2( 613 ,-24  ),

        new Vector2( 613 ,-150 )

      };

    }



  }



  /// <summary>
  /// Read by screen seat, while SetPlayerData takes a real seat and converts it.
  /// </summary>
  public PlayerData GetPlayerData(int screenSeat) {

    return playerDatas[screenSeat];

  }



  public void SetPlayerData(int realSeat, PlayerData data) {

    int screenSeat = GetScreenSeat(realSeat);

    playerDatas[screenSeat] = data;

  }



  /// <summary>
  /// For example, with 9 seats and userRealSeat 3, screen 8 maps to real 3, screen 3 maps to real
  /// 4, and screen 2 maps to real 2. GetScreenSeat is the inverse.
  /// </summary>
  public int GetRealSeat(int screenSeat) {

    if (screenSeat == MaxPlayerNum - 1)

      return userRealSeat;

    else {

      if (screenSeat >= userRealSeat) {

        return screenSeat + 1;

      }

      else {

        return screenSeat;

      }

    }

  }



  /// <summary>
  /// For example, with 9 seats and userRealSeat 3, real 3 maps to screen 8, real 5 maps to screen
  /// 4, and real 1 maps to screen 1.
  /// </summary>
  public int GetScreenSeat(int realSeat) {

    if (realSeat == userRealSeat)

      return MaxPlayerNum - 1;

    else {

      if (realSeat > userRealSeat) {

        return realSeat - 1;

      }

      else {

        return realSeat;

      }

    }

  }



}



public class PlayerData {

    public string name;

    public double money;

    public string fbid;

    public int aid;

}



/// <summary>
/// T is the bet key. Each bet has a weight and a BetData holding the table total and the local
/// player's share.
/// </summary>
public class CommonData<T> {



  private Dictionary<T, double> AllBetWeights = new Dictionary<T, double>();

  private Dictionary<T, BetData> AllBetDatas = new Dictionary<T, BetData>();



  double[] price;

  /// <summary>
  /// Either overload replaces the whole price table, with eight or nine levels. SetPrice must run
  /// before GetPrice or GetPrices.
  /// </summary>
  public void SetPrice(double price1, double price2, double price3, double price4, double price5, double price6, double price7, double price8) {

    price = new double[8] { price1, price2, price3, price4, price5, price6, price7, price8 };

  }



  public void SetPrice(double price1, double price2, double price3, double price4, double price5, double price6, double price7, double price8,double price9) {

    price = new double[9] { price1, price2, price3, price4, price5, price6, price7, price8 ,price9 };

  }



  /// <summary>
  /// A level at or beyond the table's length returns -1 instead of throwing.
  /// </summary>
  public double GetPrice(int level) {

    if (price.Length > level) {

      return price[level];

    }

    return -1;

  }

  public double[] GetPrices() {

    return price;

  }



  /// <summary>
  /// The first weight set for a bet is kept, and later calls for the same key are ignored.
  /// </summary>
  public void SetBetWeights(T bet, double weight) {

    if (AllBetWeights.ContainsKey(bet)) {

    }

    else {

      AllBetWeights.Add(bet, weight);

    }

  }



  public double GetBetWeights(T bet) {

    if (AllBetWeights.ContainsKey(bet)) {

      return AllBetWeights[bet];

    }

    return -1;

  }



  public void SetBetDatas(T bet, BetData weight) {

    if (AllBetDatas.ContainsKey(bet)) {

      AllBetDatas[bet] = weight;

    }

    else {

      AllBetDatas.Add(bet, weight);

    }

  }



  /// <summary>
  /// A missing bet returns a new, unstored BetData, so changes to it do not reach the dictionary.
  /// </summary>
  public BetData GetBetDatas(T bet) {

    if (AllBetDatas.ContainsKey(bet)) {

      return AllBetDatas[bet];

    }

    return new BetData();

  }



  /// <summary>
  /// A player bet raises both totalNum and playerNum, while AddOtherBetDatas raises only totalNum.
  /// playerNum therefore tracks just the local player's stake.
  /// </summary>
  public void AddPlayerBetDatas(T bet, double num) {

    if (AllBetDatas.ContainsKey(bet)) {

      AllBetDatas[bet].totalNum = AllBetDatas[bet].totalNum + num;

      AllBetDatas[bet].playerNum = AllBetDatas[bet].playerNum + num;

    }

    else {

      BetData data = new BetData();

      data.totalNum = num;

      data.playerNum = num;

      AllBetDatas.Add(bet, data);

    }

  }



  /// <summary>
  /// Reducing a bet that was never added does nothing.
  /// </summary>
  public void ReducePlayerBetDatas(T bet, double num) {

    if (AllBetDatas.ContainsKey(bet)) {

      AllBetDatas[bet].totalNum = AllBetDatas[bet].totalNum - num;

      AllBetDatas[bet].playerNum = AllBetDatas[bet].playerNum - num;

    }

  }



  public void AddOtherBetDatas(T bet, double num) {

    if (AllBetDatas.ContainsKey(bet)) {

      AllBetDatas[bet].totalNum = AllBetDatas[bet].totalNum + num;



    }

    else {

      BetData data = new BetData();

      data.totalNum = num;

      AllBetDatas.Add(bet, data);

    }

  }



  public void ReduceOtherBetDatas(T bet, double num) {

    if (AllBetDatas.ContainsKey(bet)) {

      AllBetDatas[bet].totalNum = AllBetDatas[bet].totalNum - num;

    }

  }



  /// <summary>
  /// Only bet totals are cleared; weights and prices remain.
  /// </summary>
  public void ClearAll() {

    AllBetDatas.Clear();

  }



}



/// <summary>

/// 籌碼按鈕

/// </summary>

public class TableChipObj : MonoBehaviour {



  public Text moneyText;

  public GameObject lightObj;

  public int chipId;



  /// <summary>
  /// For example, 2,500,000 shows "2.5M" and 150,000 shows "150K". Exactly 1,000,000 fails the
  /// strict M test and shows "1000K".
  /// </summary>
  public void setValue(float value) {

    if (value > 1000000) {

      value = value / 1000000;

      moneyText.text = value.ToString() + "M";

    }

    else if (value >= 100000) {

      value = value / 1000;

      moneyText.text = value.ToString() + "K";

    }

    else {

      moneyText.text = value.ToString();

    }

  }



  public void click() {

    lightObj.SetActive(true);

  }



  public void setLightOff() {

    lightObj.SetActive(false);

  }

}



/// <summary>

/// 玩家座位設定

/// </summary>

public class TableSeatObj : MonoBehaviour {



  public Text moneyText;

  public Text nameText;

  private string fb_id;

  private PlayerData data;

  public GameObject winTag;

  public Text winText;



  public Image img;

  public GameObject bk;



  private int aid;

  public Text waitText;



  /* FB頭像 */

  [Comment("FB好友頭像", CommentType.Info)]

  public RawImage UIFBHead;



  /// <summary>
  /// The Facebook head stays hidden until UpdatePic's download callback shows it.
  /// </summary>
  public void set(PlayerData newData) {

    UIFBHead.gameObject.SetActive(false);

    data = newData;

    nameText.text = data.name;

    moneyText.text = "$" + NumberExtension.ExFormatNumberWithComma(data.money);

    fb_id = data.fbid;

    aid = data.aid;

    img.gameObject.SetActive(true);

    bk.SetActive(true);

    UpdatePic();

  }



  /// <summary>
  /// aid 0 marks the seat as empty, and OnClick_Head checks for that value.
  /// </summary>
  public void reset() {

    UIFBHead.gameObject.SetActive(false);

    data = new PlayerData();

    nameText.text = string.Empty;

    moneyText.text = string.Empty;

    fb_id = string.Empty;

    aid = 0;

    img.gameObject.SetActive(false);

    bk.SetActive(false);

    Language nowLanguage = GameDatasManager.Get<LoginData>().Language;

    if (waitText) {

      // The wait label is filled from the settings string table.
      waitText.text = global::Common.Settings.CSSettingsV3.String.Get(30101);

    }

    UpdatePic();



  }



  /// <summary>
  /// Run as a coroutine; the tag hides itself after 3 seconds. At 100,000,000 and above the amount
  /// is shown in thousands, so 250,000,000 shows the formatted 250000 followed by "K".
  /// </summary>
  public IEnumerator setWinTag(double winNum) {

    winTag.SetActive(true);

    if (winNum >= 100000000) {

      winText.text = "$" + NumberExtension.ExFormatNumberWithComma(winNum / 1000.0) + "K";



    }

    else {

      winText.text = "$" + NumberExtension.ExFormatNumberWithComma(winNum);

    }

    yield return new WaitForSeconds(3f);

    winTag.SetActive(false);

  }



  /// <summary>
  /// Both money setters update the cached PlayerData and redraw the label.
  /// </summary>
  public void setMoney(double money) {

    data.money = money;

    moneyText.text = "$" + NumberExtension.ExFormatNumberWithComma(data.money);

  }



  public void addMoney(double add) {

    data.money = data.money + add;

    moneyText.text = "$" + NumberExtension.ExFormatNumberWithComma(data.money);

  }



  public void OnClick_Head() {

    if (aid != 0) {

        CoroutineV2.Single(ProfilePanel.ShowUI(MainControl.NowCanvas, aid, fb_id)).Start(null);

    }

  }



  private void UpdatePic()
  {
        if (fb_id != string.Empty && UIFBHead != null) {
            // The request asks for a 150x150 picture, and UpdateFBPicture receives it.
            Engine.Facebook.FacebookManager.GetUserPicture(fb_id, UIFBHead, 150, 150, UpdateFBPicture);
        }
        else {
            UIFBHead.gameObject.SetActive(false);
        }
    
  }

  private void UpdateFBPicture(string fbid, RawImage img, Texture2D texture)
    {
        // The seat may have been reassigned during the download, so a picture for a different fbid
        // is dropped.
        if (fb_id != fbid || img == null)
            return;

        img.texture = texture;
        img.enabled = true;
        img.gameObject.SetActive(true);

    }

}



#endregion
