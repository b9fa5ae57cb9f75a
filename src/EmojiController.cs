/*
 * Shows emoji reactions over table seats, both for the local player's own choices and for emojis
 * broadcast by the server. Awake wires each menu button to OnClickEmoji with a one-based id and
 * registers OtherShowEmoji for table emoji events, which OnDestroy unregisters. A click sends a
 * request, shows the emoji at the local player's screen seat, then blocks further clicks for
 * gapTime seconds; a broadcast carries a real seat that is mapped to a screen seat first. Both
 * paths go through ShowEmoji, which keeps at most one emoji per screen seat in playerNowEmoji and
 * removes it after emojiShowTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5.NetManagerV2;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class EmojiController : MonoBehaviour
{
    public static string PrefabPath = "prefabs/Emoji/EmojiController";

    private TableSeat _tableSeat;

    [Comment("放開啟表情選單的按鈕")]
    public GameObject emojiBtn;

    [Comment("放表情按鈕選單")]
    public GameObject emojiBtnGroup;

    [Comment("放動態表情群組物件")]
    public GameObject emojiAniGroup;

    [Comment("放動態表情遊戲物件")]
    public GameObject[] emojiAni;
    
    //各表情顯示秒數
    private float emojiShowTime = 1;
    
    //發送間隔秒數
    private float gapTime = 1;
    
    //發送間隔
    private bool isCanShow;

    //當前使用表情物件
    private GameObject[] _playerNowEmoji;
    
    //當前每個座位表情物件
    private Dictionary<int, GameObject> playerNowEmoji = new Dictionary<int, GameObject>();

    //伺服器廣播位置會是真人的位置
    public TableSeat TableSeat
    {
        get
        {
            return _tableSeat;
        }

        set
        {
            _tableSeat = value;
        }
    }

    public float otherPlayerScaleSize;
    public float playerScaleSize;
    
    private int emojiCount = 16; //可用表情數

    private void Awake()
    {
        Debug.Log("表情符號 Awake");
        Initialize();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Initialize()
    {
        isCanShow = true;

        //關閉表情按鈕群組
        emojiBtnGroup.SetActive(false);

        //關閉動態表情群組
        emojiAniGroup.SetActive(false);

        ///開啟所有表情按鈕
        foreach (Transform btn in emojiBtnGroup.transform) btn.gameObject.SetActive(true);        

        //註冊收到表情廣播事件
        SlotData.TableEvent.AddCallback(UpdateTableType.TableEmoji, OtherShowEmoji);
        
        // 表情符號參數調整
        emojiCount = CSSettingsV3.Emoticons.Count;
        // Only whole seconds reach the timers, since both values are cast to int; a setting of 1.5
        // gives 1.
        emojiShowTime = (int) CSSettingsV3.Emoticons.Fixed[1].Value;
        gapTime = (int) CSSettingsV3.Emoticons.Fixed[2].Value;

        // 註冊表情符號按鈕 事件
        for(var i = 0; i < emojiCount; i++) {
            // Clearing first keeps a repeated Initialize from stacking a second listener on each
            // button.
            emojiBtnGroup.transform.GetChild(i).GetComponent<Button>().onClick.RemoveAllListeners ();
            // A per-iteration copy is captured, since the loop variable is shared by every lambda
            // and would read emojiCount by the time a button is clicked.
            var index = i;
            emojiBtnGroup.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(() => { OnClickEmoji(index + 1); });
        }
    }

    /// <summary>
    /// 設置按鈕位置
    /// </summary>
    /// <param name="btnGroupLocalPos">表情按鈕群組位置</param>
    /// <param name="faceBtnLocalPos">表情按鈕位置</param>
    public void SetPos(Vector2 btnGroupLocalPos,Vector2 faceBtnLocalPos)
    {
        emojiBtnGroup.transform.localPosition = btnGroupLocalPos;
        emojiBtn.transform.localPosition = faceBtnLocalPos;
    }
    
    private void Start()
    {
        
    }

    private void OnDestroy()
    {
        DebugEx.Log("On Destroy EmojiController");

        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableEmoji, OtherShowEmoji);
    }

    /// <summary>
    /// 收到其他玩家表情顯示反應
    /// </summary>
    /// <param name="param">資料(玩家真實座位 表情序號)</param>
    public void OtherShowEmoji(object[] param)
    {
        CoroutineV2.Single(OtherShowEmojiRoroutine(param)).Start();
    }
    
    /// <summary>
    /// 其他玩家表情顯示反應
    /// </summary>
    /// <param name="param">資料(玩家真實座位 表情序號)</param>
    /// <returns></returns>
    public IEnumerator OtherShowEmojiRoroutine(object[] param)
    {
        //解析玩家真實座位
        int realSeat = (int)param[0];
        //顯示的人的螢幕座位
        int screenSeat = _tableSeat.GetScreenSeat(realSeat);
        
        // Emoji ids are one-based; ShowEmoji indexes emojiAni at id minus one, so id 1 uses
        // emojiAni[0].
        int emojiType = (int)param[1];
        
        DebugEx.Log($"Player screen seat {screenSeat} show emoji {emojiType}");

        //顯示動態表情
        ShowEmoji(screenSeat, emojiType, otherPlayerScaleSize);
        yield break;
    }
    
    /// <summary>
    /// 顯示玩家表情反應到畫面
    /// </summary>
    /// <param name="seat">座位位置</param>
    /// <param name="emojiType">顯示的表情編號</param>
    private void ShowEmoji(int seat, int emojiType,float scaleSize)
    {
        // Dictionary.Add below throws on a duplicate seat, so an emoji already shown at this seat
        // is destroyed and replaced.
        if (playerNowEmoji.ContainsKey(seat))
        {
            DestroyEmoji(seat);
        }
        
        //生成動態表情
        GameObject tempEmoji = gameObject.ExAddChild(emojiAni[emojiType-1]);
    
        //設置全局位置
        tempEmoji.transform.position = _tableSeat.GetSeatPosByScreenSeat(seat);
        
        // Uniform scale, with otherPlayerScaleSize for broadcast emojis and playerScaleSize for
        // the local player's own.
        tempEmoji.transform.localScale = new Vector3(scaleSize,scaleSize,scaleSize);
        
        //加入當前動態表情物件
        playerNowEmoji.Add(seat, tempEmoji);
        
        //直接完成
        TimerEx.Countdown(emojiShowTime).OnCompleted(x =>
        {
            GameObject current;
            // Only the emoji this timer created is removed: if emoji A shows at seat 2 and B
            // replaces it half a second later, A's timer finds B and leaves it for B's own timer.
            if (playerNowEmoji.TryGetValue(seat, out current) && current == tempEmoji)
            {
                DestroyEmoji(seat);
            }
        }).Start();
    }
    
    /// <summary>
    /// 摧毀玩家顯示的表情反應
    /// </summary>
    /// <param name="seat">螢幕座位號</param>
    private void DestroyEmoji(int seat)
    {
        // The indexer throws for an absent seat; both callers check the dictionary first.
        GameObject obj = playerNowEmoji[seat];
        
        playerNowEmoji.Remove(seat);
        
        Destroy(obj);
    }

    /// <summary>
    /// 玩家點了表情後的動畫顯示
    /// </summary>
    /// <param name="type">顯示的表情編號</param>
    /// <returns></returns>
    public IEnumerator PlayerShowEmoji(int type)
    {
        //送出表情封包
        Table_EmojiRequest request = new Table_EmojiRequest(type);
        // The emoji is shown locally right after sending, without waiting for the server's
        // broadcast.
        NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.Send(request);
        
        //顯示動態表情
        //顯示的人的螢幕座位
        ShowEmoji(_tableSeat.GetScreenSeat(_tableSeat.userRealSeat) , type,playerScaleSize);
        yield break;
    }

    /// <summary>
    /// 點擊表情按鈕的行為
    /// (下方第一行的第一個表情id為 1,由左而右+1)
    /// </summary>
    /// <param name="emojiNum">發送的表情編號</param>
    public void OnClickEmoji(int emojiNum)
    {
        //如果按鈕沒開啟啥也不做
        if (isCanShow == false) return;
        
        DebugEx.Log($"Show emoji {emojiNum}");
       
        //動畫表演
        CoroutineV2.Single(PlayerShowEmoji(emojiNum)).Start(this);
        
        //關閉按鈕群組
        emojiBtnGroup.SetActive(false);
        
        //關閉按鈕開啟
        isCanShow = false;
        
        //間隔時間過後重新開啟
        TimerEx.Countdown(gapTime).OnCompleted(x =>
        {
            // Clicks are accepted again after gapTime; the menu stays hidden until OnClick opens
            // it.
            isCanShow = true;
        }).Start();
    }
    
    /// <summary>
    /// 按下表情按鈕 顯示表情選單按鈕
    /// </summary>
    public void OnClick()
    {
        // activeInHierarchy is also false while a parent is inactive, in which case the menu is
        // switched on.
        if (emojiBtnGroup.activeInHierarchy == false)
        {
            emojiBtnGroup.SetActive(true);
        }
        else
        {
            emojiBtnGroup.SetActive(false);
        }
    }
}
