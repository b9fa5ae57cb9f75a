/*
 * Runs the lobby prize wheel popup. On wake it loads the prize amount for each wheel slot and the
 * bonus percentages from settings. Before showing, it asks the server for the winning slot, the
 * login day and the friend count. The show step then runs a chain of coroutines: the wheel scales
 * in and spins onto the winning slot, the bonus panel slides in, three bonus rows appear one at a
 * time, and then the total appears. The skip button stops that chain and its tweens and snaps
 * every object to its final state. Collecting the reward reads the items from the response that
 * the shared request field still holds, then closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Audio;
using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using DG.Tweening;
using Engine;
using Engine.Facebook;
using Engine.GameDatas;
using Engine.Resource;
using Engine.UI;
using EngineU5.NetManagerV2;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class LobbyWheelAwardPanel : UIPanel
{
	/// <summary>
	/// When set, wake skips loading from settings and show plays the scripted demo instead of the
	/// server result; the server request is still sent.
	/// </summary>
	public bool isTEST;

	private WheelAward_GetRequest request;

	[Comment("轉盤格子數量", CommentType.None)]
	public float areaCount;

	/// <summary>
	/// Derived from areaCount on wake; 16 areas give 22.5 degrees per slot.
	/// </summary>
	private float degreePerArea;

	[Comment("輪盤出現時間", CommentType.Info)]
	public float wheelScaleUpTime;

	[Comment("輪盤旋轉之前的等待時間", CommentType.Info)]
	public float wheelWaitTimeBeforeSpin;

	[Comment("開始轉之前的回拉角度", CommentType.Info)]
	public float beforeSpinBounceDegree;

	[Comment("開始轉之前的回拉時間", CommentType.Info)]
	public float beforeSpinBounceTime;

	[Comment("開始轉之前的回拉曲線", CommentType.Info)]
	public AnimationCurve beforeSpinBounceCurve;

	[Comment("等待多久之後才可以跳過", CommentType.Info)]
	public float waitTimeBeforeShowSkip;

	[Comment("轉幾圈", CommentType.Info)]
	public float cycles;

	[Comment("旋轉時間", CommentType.Info)]
	public float spinTime;

	[Comment("旋轉曲線", CommentType.Info)]
	public AnimationCurve rotateCurve;

	[Comment("回彈角度", CommentType.Info)]
	public float bounceDegree;

	[Comment("回彈時間", CommentType.Info)]
	public float bounceTime;

	[Comment("回彈曲線", CommentType.Info)]
	public AnimationCurve bounceCurve;

	[Comment("中獎金額縮放大小", CommentType.Info)]
	public float wheelMoneyScale;

	[Comment("中獎金額縮放時間", CommentType.Info)]
	public float wheelMoneyScaleTime;

	[Comment("轉盤平移x軸位置", CommentType.Info)]
	public float wheelOffset;

	[Comment("額外獎勵Panel平移X軸位置", CommentType.Info)]
	public float bonusOffset;

	[Comment("平移時間", CommentType.Info)]
	public float offsetTime;

	[Comment("加號出現時間", CommentType.Info)]
	public float plusScaleTime;

	[Comment("加號出現曲線", CommentType.Info)]
	public AnimationCurve plusScaleCurve;

	[Comment("額外獎勵金額顯示間隔", CommentType.Info)]
	public float showBonusMoneyWaitTime;

	[Comment("領取金額彈出曲線", CommentType.Info)]
	public AnimationCurve moneyTextScaleCurve;

	[Comment("領取金額彈出時間", CommentType.Info)]
	public float moneyTextScaleTime;

	[Comment("哪一區為第一區 逆時針", CommentType.None)]
	public int startZoneOffset;

	public Button getMoneyBtn;

	public Button skipBtn;

	public GameObject sourceBonusObjPrefab;

	public GameObject sourceBonusGroup;

	public GameObject bonusContent;

	public GameObject plusObj;

	public Text moneyText;

	public GameObject wheelContent;

	public GameObject wheel;

	public GameObject wheelMoneyGroup;

	public GameObject wheelMask;

	public GameObject spineEffect;

	public GameObject getMoneyEffect;

	public GameObject spinAwardEffect;

	public GameObject moneyIcon;

	public GameObject experienceMoneyIcon;

	public GameObject bigPrizeEffect;

	public GameObject overHeatEffect;

	/// <summary>
	/// Login-day bonus percentages, indexed by day - 1.
	/// </summary>
	private float[] dayBonus = new float[7];

	/// <summary>
	/// Friend bonus percentages indexed by friend count; index 0 is never filled, so zero friends
	/// gives a zero bonus.
	/// </summary>
	private float[] friendsBonus = new float[11];

	/// <summary>
	/// VIP bonus as a plain fraction, not a percentage, indexed by VIP level.
	/// </summary>
	private float[] vipBonus = new float[6];

	/// <summary>
	/// Prize per wheel slot, already rotated by startZoneOffset so the index matches the slot's
	/// child under wheelMoneyGroup.
	/// </summary>
	private long[] wheelMoney = new long[16];

	private GameObject[] sourceBonusObjs = new GameObject[3];

	/// <summary>
	/// Local position that the pointer shadow is pinned to while the wheel scales in.
	/// </summary>
	private Vector3 poionterPos = new Vector3(361f, -14f, 0f);

	private float wheelScaleUp = 1f;

	[Comment("目標區域", CommentType.Info)]
	public int targetZone = 1;

	protected override void ImplementAwake()
	{
		base.ImplementAwake();
		degreePerArea = 360f / areaCount;
		getMoneyBtn.onClick.AddListener(OnClick_Money);
		if (!isTEST)
		{
			for (int i = 0; i < dayBonus.Length; i++)
			{
				// Day bonuses come from seven consecutive fixed-setting entries.
				dayBonus[i] = CSSettingsV3.Fixed[13441 + i].Value;
			}
			for (int j = 1; j < friendsBonus.Length; j++)
			{
				friendsBonus[j] = CSSettingsV3.Fixed[13421 + j - 1].Value;
			}
			for (int k = 0; k < vipBonus.Length; k++)
			{
				vipBonus[k] = (float)CSSettingsV3.Level.LevelVip.GetRow(k).Set17;
			}
			// The player's level picks which probability form supplies the slot amounts.
			int lobbyWheelAwardId = CSSettingsV3.Level.LevelMoney.GetLobbyWheelAwardId(GameDatasManager.Get<UserData>().Level);
			for (int l = 0; l < wheelMoney.Length; l++)
			{
				if (CSSettingsV3.ProbabilityForm[lobbyWheelAwardId].TryGetValue("quantity_" + (l + 1), out var value))
				{
					// Shifts entry n into slot (n - 1 + startZoneOffset) % 16; with an offset of
					// 3, quantity_1 lands in slot 3 and quantity_14 lands in slot 0.
					wheelMoney[(l + startZoneOffset) % 16] = (long)value;
				}
				else
				{
					DebugEx.LogError("quantity_" + (l + 1) + "isn't exist!");
				}
			}
			SetWheelData(wheelMoney);
		}
		for (int m = 0; m < sourceBonusObjs.Length; m++)
		{
			// Creates three bonus rows; SetBonusData fills index 0 with the day bonus, 1 with the
			// friend bonus and 2 with the VIP bonus.
			sourceBonusObjs[m] = sourceBonusGroup.ExAddChild(sourceBonusObjPrefab);
		}
	}

	protected override IEnumerator ImplementReadyShow(object[] showData)
	{
		// Clears any earlier response so that a failed request cannot leave stale data behind.
		request = null;
		skipBtn.gameObject.SetActive(value: false);
		wheelContent.transform.SetPositionAndRotation(Vector3.zero, Quaternion.Euler(0f, 0f, 0f));
		wheelContent.transform.localScale = Vector3.zero;
		wheelMask.SetActive(value: false);
		plusObj.SetActive(value: false);
		// The plus sign starts at 2.5 times its size so that ShowAllAni can shrink it to 1.
		plusObj.transform.localScale = Vector3.one * 2.5f;
		bonusContent.transform.position = new Vector3(1016f, 0f, 0f);
		moneyText.gameObject.SetActive(value: false);
		// Collecting stays disabled until the animation or a skip re-enables it.
		getMoneyBtn.enabled = false;
		spineEffect.SetActive(value: false);
		getMoneyEffect.SetActive(value: false);
		spinAwardEffect.SetActive(value: false);
		bigPrizeEffect.SetActive(value: true);
		moneyIcon.SetActive(value: true);
		experienceMoneyIcon.SetActive(value: false);
		request = new WheelAward_GetRequest();
		yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
		CasinoResponse result = request.Result;
		if (result.IsValid)
		{
			// The day is capped at 7 and the friend count at 10 to match the array sizes; dayBonus
			// is read at day - 1, so the day must be at least 1.
			int day = ((result.Data["d"].IntValue <= 7) ? result.Data["d"].IntValue : 7);
			int num = (((int)result.Data["fn"] <= 10) ? result.Data["fn"].IntValue : 10);
			// Uses the same offset mapping as the slot amounts, so the 1-based winning number wn
			// points to the slot that holds quantity_wn.
			targetZone = (result.Data["wn"].IntValue - 1 + startZoneOffset) % 16;
			int vipLevel = GameDatasManager.Get<UserData>().VipLevel;
			SetBonusData(day, num, vipLevel);
			yield break;
		}
		// Status 11 closes the panel without an error message; any other failure reports a network
		// error first.
		switch (result.Status)
		{
		default:
			CSMessage.NetError(request.Method, result.Status);
			break;
		case 11:
			break;
		}
		Close();
	}

	protected override IEnumerator ImplementShow()
	{
		if (isTEST)
		{
			// The animation runs on its own coroutine on the panel object, so Show returns after
			// one frame and does not wait for the spin.
			CoroutineV2.Single(GetAwardShowFake()).Start(gameObject);
		}
		else if (request.Result.IsValid)
		{
			CoroutineV2.Single(GetAwardShow()).Start(gameObject);
		}
		yield return null;
	}

	private void SetWheelData(long[] money)
	{
		for (int i = 0; i < money.Length; i++)
		{
			// Writes to the first money.Length children in order, so wheelMoneyGroup needs at
			// least that many Text children.
			wheelMoneyGroup.transform.GetChild(i).GetComponent<Text>().text = money[i].ExTransferToBMK(3);
		}
	}

	private IEnumerator GetAwardShowFake()
	{
		wheelContent.transform.SetPositionAndRotation(Vector3.zero, Quaternion.Euler(0f, 0f, 0f));
		wheelContent.transform.localScale = Vector3.zero;
		wheel.transform.rotation = Quaternion.identity;
		wheelMask.SetActive(value: false);
		plusObj.SetActive(value: false);
		plusObj.transform.localScale = Vector3.one * 2.5f;
		bonusContent.transform.position = new Vector3(1016f, 0f, 0f);
		moneyText.gameObject.SetActive(value: false);
		getMoneyBtn.enabled = false;
		spineEffect.SetActive(value: false);
		getMoneyEffect.SetActive(value: false);
		spinAwardEffect.SetActive(value: false);
		bigPrizeEffect.SetActive(value: true);
		moneyIcon.SetActive(value: true);
		int day = 6;
		int friendCount = 5;
		int vipLevel = 3;
		// Treats the inspector targetZone as a 1-based winning number and maps it like the server
		// value.
		targetZone = (targetZone - 1 + startZoneOffset) % 16;
		SetBonusDataFake(day, friendCount, vipLevel);
		yield return CoroutineV2.Single(ShowAllAni()).Start(gameObject);
	}

	private IEnumerator GetAwardShow()
	{
		MainControl.Instance.HideMask(MainControl.MaskType.Empty);
		yield return CoroutineV2.Single(ShowAllAni()).Start(gameObject);
	}

	public IEnumerator SpinWheel()
	{
		wheelContent.transform.DOScale(wheelScaleUp, wheelScaleUpTime).SetEase(Ease.OutBack).OnUpdate(delegate
		{
			// Resets the shadow on every tween step so that it holds its position while its parent
			// scales.
			wheelContent.transform.Find("Pointer_Shadow").localPosition = poionterPos;
		});
		yield return CoroutineV2.WaitTime(wheelScaleUpTime).Start(gameObject);
		if (wheelWaitTimeBeforeSpin != 0f)
		{
			yield return CoroutineV2.WaitTime(wheelWaitTimeBeforeSpin).Start(gameObject);
		}
		spineEffect.SetActive(value: true);
		overHeatEffect.SetActive(value: true);
		CSAudio.Play(432);
		// The wind-back rotates the Rigidbody2D in fixed updates after a 0.3 s delay; the wait
		// that follows adds the same 0.3 s.
		wheel.GetComponent<Rigidbody2D>().DORotate(beforeSpinBounceDegree, beforeSpinBounceTime).SetEase(beforeSpinBounceCurve)
			.SetUpdate(UpdateType.Fixed)
			.SetDelay(0.3f);
		yield return CoroutineV2.WaitTime(beforeSpinBounceTime + 0.3f).Start(gameObject);
		// The spin overshoots the winning slot by bounceDegree. Example: 22.5 degrees per slot,
		// cycles 5, slot 3 and bounceDegree 10 give -1800 - 67.5 - 10 = -1877.5.
		wheel.GetComponent<Rigidbody2D>().DORotate((0f - 360f) * cycles - (float)targetZone * degreePerArea - bounceDegree, spinTime).SetEase(rotateCurve)
			.SetUpdate(UpdateType.Fixed);
		yield return CoroutineV2.WaitTime(spinTime).Start(gameObject);
		// Settles back onto the exact slot angle, -1867.5 in the example above.
		wheel.GetComponent<Rigidbody2D>().DORotate((0f - 360f) * cycles - (float)targetZone * degreePerArea, bounceTime).SetEase(bounceCurve)
			.SetUpdate(UpdateType.Fixed)
			.OnComplete(delegate
			{
				spineEffect.SetActive(value: false);
			});
		yield return CoroutineV2.WaitTime(bounceTime).Start(gameObject);
		bigPrizeEffect.SetActive(value: false);
		wheelMask.SetActive(value: true);
		CSAudio.Play(433);
		spinAwardEffect.SetActive(value: true);
		// The punch loops three times, so the wait below is three tween lengths.
		wheelMoneyGroup.transform.GetChild(targetZone).DOPunchScale(Vector3.one * wheelMoneyScale, wheelMoneyScaleTime, 0, 0f).SetLoops(3);
		yield return CoroutineV2.WaitTime(wheelMoneyScaleTime * 3f).Start(gameObject);
	}

	/// <summary>
	/// Each row shows its name, the extra amount and a formatted rate. Example for the day row: a
	/// slot worth 10000 with a day bonus of 20 shows 2000.
	/// </summary>
	private void SetBonusData(int day, int friendCount, int vipLevel)
	{
		string text = CSSettingsV3.String.Get(27004);
		string text2 = (wheelMoney[targetZone] * dayBonus[day - 1] * 0.01).ExFormatNumberWithComma();
		string text3 = string.Format(CSSettingsV3.String.Get(27005), dayBonus[day - 1], day, 7);
		sourceBonusObjs[0].GetComponent<LobbyWheelAwardBonusObj>().Initial(text, text2, text3);
		text = CSSettingsV3.String.Get(27007);
		text2 = (wheelMoney[targetZone] * friendsBonus[friendCount] * 0.01).ExFormatNumberWithComma();
		text3 = string.Format(CSSettingsV3.String.Get(27008), friendsBonus[friendCount], friendCount, 10);
		// The row's last argument is true while the player is below the cap of 10 friends.
		bool interactable = friendCount >= 10;
		sourceBonusObjs[1].GetComponent<LobbyWheelAwardBonusObj>().btn.onClick.AddListener(FBBindAndInvite);
		sourceBonusObjs[1].GetComponent<LobbyWheelAwardBonusObj>().Initial(text, text2, text3, !interactable);
		text = CSSettingsV3.String.Get(27010);
		text2 = ((double)wheelMoney[targetZone] * (double)vipBonus[vipLevel]).ExFormatNumberWithComma();
		text3 = string.Format(CSSettingsV3.String.Get(27011), vipBonus[vipLevel] * 100f, vipLevel, 5);
		// For VIP the flag is true below level 5.
		bool interactable2 = vipLevel == 5;
		sourceBonusObjs[2].GetComponent<LobbyWheelAwardBonusObj>().btn.onClick.AddListener(delegate
		{
			PaymentPanel.ShowCoinUI(MainControl.NowCanvas, true);
		});
		sourceBonusObjs[2].GetComponent<LobbyWheelAwardBonusObj>().Initial(text, text2, text3, !interactable2);
		// Total = slot × (1 + day% / 100 + friend% / 100 + VIP fraction); for example 10000 × (1 +
		// 0.2 + 0.1 + 0.5) = 18000.
		int num = (wheelMoney[targetZone] * (1f + dayBonus[day - 1] * 0.01f + friendsBonus[friendCount] * 0.01f + vipBonus[vipLevel])).ExRound();
		moneyText.text = num.ExFormatNumberWithComma();
	}

	private void SetBonusDataFake(int day, int friendCount, int vipLevel)
	{
		// The demo uses fixed texts and a fixed total and ignores its arguments.
		sourceBonusObjs[0].GetComponent<LobbyWheelAwardBonusObj>().Initial("連續登入", "1000", "轉盤獎勵 x 20% (2天/7天)");
		sourceBonusObjs[1].GetComponent<LobbyWheelAwardBonusObj>().Initial("FB好友", "12000", "轉盤獎勵 x 20% (2人/7人)");
		sourceBonusObjs[2].GetComponent<LobbyWheelAwardBonusObj>().Initial("VIP加碼", "6500", "轉盤獎勵 x 200% (VIP 5/VIP 5)");
		double num = 16887.0;
		moneyText.text = num.ExFormatNumberWithComma();
	}

	private IEnumerator ShowAllAni()
	{
		// A zero delay means the skip button never appears.
		if (waitTimeBeforeShowSkip != 0f)
		{
			TimerEx.Countdown(waitTimeBeforeShowSkip).Start().OnCompleted(delegate
			{
				skipBtn.gameObject.SetActive(value: true);
			});
		}
		yield return CoroutineV2.Single(SpinWheel()).Start(gameObject);
		// Hides skip once the spin ends; the later steps cannot be skipped.
		skipBtn.gameObject.SetActive(value: false);
		wheelContent.transform.DOMoveX(wheelOffset, offsetTime).SetEase(Ease.Linear);
		bonusContent.transform.DOMoveX(bonusOffset, offsetTime).SetEase(Ease.Linear);
		yield return CoroutineV2.WaitTime(offsetTime + 0.2f).Start(gameObject);
		plusObj.SetActive(value: true);
		CSAudio.Play(437);
		plusObj.transform.DOScale(1f, plusScaleTime).SetEase(plusScaleCurve);
		yield return CoroutineV2.WaitTime(plusScaleTime + 0.2f).Start(gameObject);
		// Reveals the rows in order, with showBonusMoneyWaitTime between each one.
		for (int i = 0; i < sourceBonusObjs.Length; i++)
		{
			CSAudio.Play(434);
			sourceBonusObjs[i].GetComponent<LobbyWheelAwardBonusObj>().ShowMoney();
			yield return CoroutineV2.WaitTime(showBonusMoneyWaitTime).Start(gameObject);
		}
		CSAudio.Play(438);
		moneyText.transform.localScale = Vector3.zero;
		moneyText.gameObject.SetActive(value: true);
		// The total grows from zero to a scale of 0.36.
		moneyText.transform.DOScale(0.36f, moneyTextScaleTime).SetEase(moneyTextScaleCurve);
		getMoneyBtn.enabled = true;
		getMoneyEffect.SetActive(value: true);
	}

	public void OnClick_Skip()
	{
		CSAudio.StopSound();
		CSAudio.Play(436);
		skipBtn.gameObject.SetActive(value: false);
		// Stops every coroutine owned by the panel object. Tweens are killed without completing,
		// so each object is then set directly to the state it has at the end of ShowAllAni.
		CoroutineV2.StopCoroutinesBy(gameObject, true);
		wheel.GetComponent<Rigidbody2D>().DOKill(complete: false);
		wheel.transform.DOKill(complete: false);
		wheelContent.transform.DOKill(complete: false);
		plusObj.transform.DOKill(complete: false);
		bonusContent.transform.DOKill(complete: false);
		wheelMoneyGroup.transform.GetChild(targetZone).DOKill(complete: false);
		// A punch killed midway would leave the slot scaled, so its scale is reset.
		wheelMoneyGroup.transform.GetChild(targetZone).localScale = Vector3.one;
		wheelContent.transform.position = new Vector3(wheelOffset, 0f, 0f);
		// This equals the angle where the spin comes to rest, up to whole turns, when cycles is a
		// whole number.
		wheel.transform.localRotation = Quaternion.Euler(0f, 0f, (float)(-targetZone) * degreePerArea);
		wheelMask.SetActive(value: true);
		plusObj.SetActive(value: true);
		plusObj.transform.localScale = Vector3.one;
		bonusContent.transform.position = new Vector3(bonusOffset, 0f, 0f);
		for (int i = 0; i < sourceBonusObjs.Length; i++)
		{
			sourceBonusObjs[i].GetComponent<LobbyWheelAwardBonusObj>().ShowMoneyImmediately();
		}
		moneyIcon.SetActive(value: true);
		experienceMoneyIcon.SetActive(value: false);
		moneyText.gameObject.SetActive(value: true);
		getMoneyBtn.enabled = true;
		getMoneyEffect.SetActive(value: true);
		spineEffect.SetActive(value: false);
		bigPrizeEffect.SetActive(value: false);
		overHeatEffect.SetActive(value: false);
	}

	public void OnClick_Money()
	{
		getMoneyBtn.enabled = false;
		getMoneyEffect.SetActive(value: false);
		// Started without the panel object, so a skip's StopCoroutinesBy does not cut off the
		// reward.
		CoroutineV2.Single(RealGetMoney()).Start();
	}

	private IEnumerator RealGetMoney()
	{
		DebugEx.Log("Enter Real Get Money");
		yield return CoroutineV2.Single(WheelAwardData.GetData()).Start();
		DebugEx.Log("After GetData");
		// Rewards come from the "get" field of the response received before showing; items[0] sets
		// the type of the fly effect, so at least one item is expected.
		IResourceItem[] items = ResourceManager.GetResoureItemsFromServer(request.Result.Data["get"]);
		DebugEx.Log("After GetResoureItemsFromServer");
		yield return EffectItemFly.Show(getMoneyBtn.gameObject, items[0].ResourceType, null, getMoneyBtn.transform.position);
		DebugEx.Log("After EffectItemFly.Show");
		ResourceManager.AddResourceItems(items);
		DebugEx.Log("After AddResourceItems");
		// The request is cleared only after the items have been added, because the lines above
		// still read its result.
		request = null;
		DebugEx.Log("Before Close");
		Close();
		DebugEx.Log("After Close");
	}

	public static Coroutine ShowUI(GameObject parent)
	{
		UIRequest_LobbyWheelAwardPanel uIRequest_LobbyWheelAwardPanel = new UIRequest_LobbyWheelAwardPanel();
		// Creates the panel through the UI manager and returns a coroutine that waits for it to
		// show.
		return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, uIRequest_LobbyWheelAwardPanel)).Start();
	}

	public static IEnumerator ShowUIRoutines(GameObject parent, bool bShow)
	{
		if (bShow)
		{
			// If bShow is false, the routine ends at once without creating the panel.
			yield return ShowUI(parent);
		}
	}

	private void FBBindAndInvite()
	{
		// A player without Facebook registration binds first, with FBInvite as the callback; a
		// registered player gets the invite directly.
		if (!GameDatasManager.Get<LoginData>().IsFBRegister)
		{
			new RegisterFacebook(FBInvite).Run(isBind: true);
		}
		else
		{
			FBInvite();
		}
	}

	/// <summary>
	/// The optional parameter lets it serve as the registration callback; the invite texts come
	/// from three string settings.
	/// </summary>
	private void FBInvite(object[] param = null)
	{
		FacebookManager.InviteReq connecter = new FacebookManager.InviteReq(CSSettingsV3.String.Get(20184), CSSettingsV3.String.Get(20185), CSSettingsV3.String.Get(20186));
		FacebookManager.Run(connecter);
	}
}
