/*
 * A single bet spot on the roulette table, built on TableBaseButton. Awake reads the numbers this
 * spot covers from the odds table, sets chip prices and chip offsets, creates one chip-position
 * child per offset and hooks the press event. Entering or leaving its 2D trigger updates
 * Roulette.nowBetPoint and the number preview. Bet and RouletteOneClickAllBet both place bets
 * through Roulette.OnClick_Bet. Virtual points skip all light and preview objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouletteBetPoint : TableBaseButton {

    public RouletteBet BetType;
    public Roulette_3021 Roulette;

    /// <summary>
    /// When true, the preview and light objects are never looked up, and every method that touches
    /// them checks this flag first.
    /// </summary>
    [SerializeField]
    private bool isVirtual = true; //是否為虛擬的投注點（new一個點來用的話為true）

    /// <summary>
    /// 投注區燈特效物件
    /// </summary>
    GameObject lightObj;
    /// <summary>
    /// 投注區預覽特效
    /// </summary>
    GameObject PreviewObj;
    /// <summary>
    /// 連動的數字
    /// </summary>
    int[] linkNums;

    void Awake()
    {
        DebugEx.Log(gameObject.name + " is awake");

        if (!isVirtual)
        {
            // A non-virtual point needs the child paths Groups/preview and Groups/light. It also
            // needs Roulette assigned before Awake, because both objects are moved under
            // Roulette.BetLightGroups.
            PreviewObj = transform.Find("Groups/preview").gameObject;
            lightObj = transform.Find("Groups/light").gameObject;
            PreviewObj.transform.SetParent(Roulette.BetLightGroups);
            lightObj.transform.SetParent(Roulette.BetLightGroups);
        }


        // The numbers this bet covers are copied from the odds entry for BetType; the trigger
        // handler passes them to Roulette.SetPreview.
        Json jOdds = Common.Settings.CSSettingsV3.Roulette.Odds[(int)BetType].Value;
        linkNums = new int[jOdds.Count];
        for (int i = 0; i < jOdds.Count; i++)
        {
            linkNums[i] = (int)jOdds[i];
        }

        // CheckChipPosType must run before the loop below, which sizes itself from
        // chipPoses.Length.
        SetChipsValue();
        CheckChipPosType();

        // Makes one 1x1 RectTransform child under ChipPos per offset, added in reverse order; with
        // two offsets, "2" is added before "1".
        for (int i = chipPoses.Length - 1; i >= 0; i--)
        {
            var posObj = new GameObject((i + 1).ToString());
            {
                var rectTransform    = posObj.AddComponent<RectTransform>();
                    rectTransform.sizeDelta = new Vector2(1, 1);
                    posObj.transform.SetParent(ChipPos.transform);
            }
        }

        // Runs after the chip-position children exist.
        Initialize();

        // Requires a RouletteBetButton on the same object; pressing it sets Roulette.IsMouseDown.
        GetComponent<RouletteBetButton>().OnFingerDown.AddListener(() =>{ 
            Roulette.IsMouseDown = true;
        });

    }

    /// <summary>
    /// 設定預覽點
    /// </summary>
    /// <param name="sw"></param>
    public void SetPreview(bool sw)
    {
        if (!isVirtual)
        {
            PreviewObj.SetActive(sw);
        }

    }

    /// <summary>
    /// 是否要閃光
    /// </summary>
    /// <param name="sw"></param>
    public void SetLight(bool sw)
    {
        if (!isVirtual)
        {
            Debug.Log(gameObject.name);
            lightObj.SetActive(sw);
        }

    }

    public void DoLightAlpha()
    {
        if (!isVirtual)
        {
            // Adds a DOTweenAlpha that loops twice toward alpha 0, then shows the light so the
            // fade runs.
            lightObj.gameObject.AddComponent<DOTweenAlpha>().loopCount = 2;
            lightObj.gameObject.GetComponent<DOTweenAlpha>().EndAlphaValue = 0;
            lightObj.SetActive(true);
        }
    }

    public void Bet()
    {
        DebugEx.Log(name + "Bet");

        Roulette.OnClick_Bet();

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // The last trigger entered wins, and the preview switches to this point's numbers.
        Roulette.nowBetPoint = this;
        Roulette.SetPreview(linkNums);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Only clears the state if this point is still the current one, so leaving an old point
        // after entering a new one keeps the new preview.
        if (Roulette.nowBetPoint == this)
        {
            Roulette.nowBetPoint = null;
            Roulette.SetPreview(null);
        }
    }

    /// <summary>
    /// The SingleBet0 type, values 501 to 503 and 601 to 603, red/black, even/odd and big/small
    /// each get the same three offsets. Values 2 to 37 get one pair of offsets, and every other
    /// type gets another pair.
    /// </summary>
    public override void CheckChipPosType()
    {
        if (BetType == RouletteBet.SingleBet0)
        {
            chipPoses = new Vector3[] { new Vector3(-0.9f, 0.9f, 0), new Vector3(-17.3f, 16.9f, 0), new Vector3(11.7f, 29.4f, 0) };
        }
        else if ((int)BetType >= 501 && (int)BetType <= 503)
        {
            chipPoses = new Vector3[] { new Vector3(-0.9f, 0.9f, 0), new Vector3(-17.3f, 16.9f, 0), new Vector3(11.7f, 29.4f, 0) };
        }
        else if ((int)BetType >= 601 && (int)BetType <= 603)
        {
            chipPoses = new Vector3[] { new Vector3(-0.9f, 0.9f, 0), new Vector3(-17.3f, 16.9f, 0), new Vector3(11.7f, 29.4f, 0) };
        }
        else if (BetType == RouletteBet.Red || BetType == RouletteBet.Black)
        {
            chipPoses = new Vector3[] { new Vector3(-0.9f, 0.9f, 0), new Vector3(-17.3f, 16.9f, 0), new Vector3(11.7f, 29.4f, 0) };
        }
        else if (BetType == RouletteBet.Even || BetType == RouletteBet.Odd)
        {
            chipPoses = new Vector3[] { new Vector3(-0.9f, 0.9f, 0), new Vector3(-17.3f, 16.9f, 0), new Vector3(11.7f, 29.4f, 0) };
        }
        else if (BetType == RouletteBet.Big || BetType == RouletteBet.Small)
        {
            chipPoses = new Vector3[] { new Vector3(-0.9f, 0.9f, 0), new Vector3(-17.3f, 16.9f, 0), new Vector3(11.7f, 29.4f, 0) };
        }
        else if ((int)BetType >= 2 && (int)BetType <= 37)
        {
            chipPoses = new Vector3[] { new Vector3(0, -5.3f, 0), new Vector3(8.3f, 3.8f, 0) };
        }
        else
        {
            chipPoses = new Vector3[] { new Vector3(-3.9f, -0.4f, 0), new Vector3(3.5f, 7.4f, 0) };
        }
    }

    public override void SetChipsValue()
    {
        // Uses the same FixedRoulette keys 301 to 308 that the controller passes to SetPrice.
        chipsPrice = new double[] { Common.Settings.CSSettingsV3.Roulette.FixedRoulette[301].Value, Common.Settings.CSSettingsV3.Roulette.FixedRoulette[302].Value, Common.Settings.CSSettingsV3.Roulette.FixedRoulette[303].Value, Common.Settings.CSSettingsV3.Roulette.FixedRoulette[304].Value, Common.Settings.CSSettingsV3.Roulette.FixedRoulette[305].Value, Common.Settings.CSSettingsV3.Roulette.FixedRoulette[306].Value, Common.Settings.CSSettingsV3.Roulette.FixedRoulette[307].Value, Common.Settings.CSSettingsV3.Roulette.FixedRoulette[308].Value };
    }

    public void CancelTheBet(double money)
    {
        // The amount is taken off both the table total and the player's amount before the chips
        // are redrawn.
        totalNum -= money;
        playerNum -= money;
        UpdateChip(false, 0, 0);
    }

    public override void ClearAll(bool bPLay = false)
    {
        base.ClearAll(bPLay);

        if (!isVirtual)
        {
            // Restores the light's color to white and hides it after the base clear.
            lightObj.GetComponent<Image>().color = Color.white;
            lightObj.SetActive(false);
        }
    }
}
