/*
 * Runs the slot 28 coin-pick jackpot bonus. ImplementReadyShow loads the reveal sequence, jackpot
 * type and amount; ImplementShow waits for the door animation, then shows the 12 coins and starts
 * the idle timer. Each pick, clicked or automatic, reveals the next entry of the sequence
 * whichever coin is chosen. The final pick disables all coins, shows the result panel, adds the
 * jackpot to the bonus total and closes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using DG.Tweening;
using HeavyDutyInspector;

public class SlotBonusGame_28 : BaseSlotBonusGame {

	public Text GodPotText;
	private int JPType;
	private double JPMoney;
	private float noTouchTime = 0f;
	private float autoFlipTime = 0;
	private float finalShowTxtTime = 0;
	/// <summary>
	/// True while no input is expected; it stops the idle countdown in Update.
	/// </summary>
	private bool isAutoFlip = false;
	private int nowStep = 0;
	/// <summary>
	/// Reveal order taken from data[0], consumed in order through nowStep.
	/// </summary>
	private int[] JPStepType;
	public Text AutoPickText;
	[Comment("左到右，上到下排好定點，要12個",CommentType.Info)]
	public GameObject[] CoinButtons;
	private GameObject openingEffect;
	public GameObject GodContent;
	private GameObject moneyGod;
	private GameObject infoPanel;
	public GameObject DoorAni;
	// Use this for initialization
	protected override void ImplementInitial (object[] initData)
	{
		base.ImplementInitial (initData);
		finalShowTxtTime = Common.Settings.CSSettingsV3.SlotFixedCvalue (_setting.ID, 2002);
		// Settings 2001 and 2002 give the idle time and the countdown-text length; autoFlipTime is
		// their sum, so 5 + 3 gives 8 seconds.
		autoFlipTime = Common.Settings.CSSettingsV3.SlotFixedCvalue (_setting.ID, 2001)+finalShowTxtTime;
		infoPanel = _controller.GetSlotEffect (9).GetChild (0).gameObject;
		infoPanel.SetActive (false);
		moneyGod = Instantiate (_controller.GetSlotEffect (5).GetChild (0).gameObject, GodContent.transform) as GameObject;
		moneyGod.SetActive (true);
		openingEffect = _controller.GetSlotEffect (3).GetChild (0).gameObject;
		openingEffect.SetActive (false);
		// Expects CoinButtons to hold at least 12 entries, each with a Groups child.
		for (int i = 0; i < 12; i++) {
			Transform groups = Instantiate (_controller.GetSlotEffect (4).GetChild (0), CoinButtons [i].transform.Find ("Groups")) as Transform;
			groups.gameObject.SetActive (true);
		}
		DoorAni = _controller.GetSlotEffect (8).Find ("Open").gameObject;
	}

	protected override IEnumerator ImplementReadyShow (object[] showData)
	{
		DebugEx.Log (showData);
		nowStep = 0;
		noTouchTime = 0f;
		isAutoFlip = true;
		moneyGod.SetActive (false);
		Color originColor = AutoPickText.color;
		// The prompt starts fully transparent, so the alpha checks in CheckNoTouch begin from
		// zero.
		AutoPickText.color = new Color (originColor.r, originColor.g, originColor.b, 0);
		foreach (GameObject obj in CoinButtons) {
			obj.SetActive (false);
			obj.GetComponent<PokeCoinButton> ().interactable = true;
		}
		Json data = (Json)showData [0];
		DebugEx.Log (new object[] { data });
		// data is [reveal sequence, jackpot type, jackpot amount].
		JPType = (int)data [1];
		JPMoney = (double)data [2];
		JPStepType = new int[data [0].Count];
		for (int i = 0; i < JPStepType.Length; i++) {
			JPStepType[i] = data[0][i].IntValue;
		}
		GodPotText.text = (SlotController.CommonData.GetTotalBet (_setting.ID) * 300).ExFormatNumberWithComma ();
		yield return null;
	}

	protected override IEnumerator ImplementShow ()
	{
		// The god figure appears at 67% of the door animation, and the door is hidden near the
		// animation's end.
		yield return new WaitUntil (()=>DoorAni.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.67f);
		moneyGod.SetActive (true);
		yield return new WaitUntil (()=>DoorAni.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f);
		DoorAni.SetActive (false);
		yield return CoroutineV2.WaitTime (0.67f);
		SlotController.SlotSoundPool.Play (28405);
		openingEffect.SetActive (true);
		yield return CoroutineV2.WaitTime (1);
		openingEffect.SetActive (false);
		for (int i = 0; i < 12; i++) {
			CoinButtons [i].SetActive (true);
		}
		// Clearing isAutoFlip starts the idle countdown in CheckNoTouch.
		isAutoFlip = false;
		yield return null;
	}

	// Update is called once per frame
	void Update () {
		CheckNoTouch ();
	}

	void CheckNoTouch(){
		if (isAutoFlip) {
			return;
		}
		noTouchTime +=Time.deltaTime;
		// With autoFlipTime 8 and finalShowTxtTime 3, the prompt fades in after 5 idle seconds and
		// fades out if a click resets the timer; the shown count is (int)(8 - t + 1), so 4 at t =
		// 5 and 1 at t = 7.5.
		if (noTouchTime >= autoFlipTime-finalShowTxtTime && AutoPickText.color.a == 0) {
			AutoPickText.DOFade (1, 0.5f);
		} else if (noTouchTime < autoFlipTime-finalShowTxtTime && AutoPickText.color.a != 0) {
			AutoPickText.DOFade (0, 0.5f);
		}
		AutoPickText.text = string.Format (Common.Settings.CSSettingsV3.String.Get (22253), (int)(autoFlipTime - noTouchTime + 1));
		// After the full idle time, every coin still clickable is opened without its own sound,
		// and one shared sound plays instead.
		if (noTouchTime > autoFlipTime) {
			isAutoFlip = true;
			SlotController.SlotSoundPool.Play (28404);
			for (int i = 0; i < CoinButtons.Length; i++) {
				if (CoinButtons [i].GetComponent<PokeCoinButton> ().interactable) {
					CoroutineV2.Single (OpenCoin (i, false)).Start ();
				}
			}
		}
	}

	private IEnumerator ShowResult(){
		Common.Audio.CSAudio.StopMusic ();
		SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.BonusEnd));
		infoPanel.SetActive (true);
		infoPanel.GetComponentInChildren<Text> ().text = JPMoney.ExFormatNumberWithComma ();
		infoPanel.transform.Find ("1").gameObject.SetActive (false);
		infoPanel.transform.Find ("2").gameObject.SetActive (false);
		infoPanel.transform.Find ("4").gameObject.SetActive (false);
		infoPanel.transform.Find ("5").gameObject.SetActive (false);
		// Children 1, 2, 4 and 5 are hidden first, and then only the panel child named after
		// JPType is shown.
		infoPanel.transform.Find (JPType.ToString ()).gameObject.SetActive (true);
		yield return CoroutineV2.WaitTime (3);
		infoPanel.SetActive (false);
		yield return CoroutineV2.WaitTime (0.5f);
		_thisState.BonusGameTotalWin += JPMoney;
		SlotController.SlotSoundPool.Play (28407);
		DoorAni.SetActive (true);
		DoorAni.GetComponent<Animator> ().Play ("Door_Close");
		yield return CoroutineV2.WaitTime (0.267f);
		Close ();
	}

	public IEnumerator OpenCoin(int index, bool isPlaySound = true){
		CoinButtons [index].GetComponent<PokeCoinButton> ().interactable = false;
		// The revealed type depends only on the pick count, not on which coin was chosen.
		int imgType = JPStepType [nowStep];
		nowStep++;
		// The last reveal locks every coin, then waits for its animation and one more second
		// before showing the result.
		if (nowStep == JPStepType.Length) {
			foreach (GameObject obj in CoinButtons) {
				obj.GetComponent<PokeCoinButton> ().interactable = false;
			}
			SlotController.SlotSoundPool.Play (28406);
			yield return CoroutineV2.Single (ShowCoinAni (index, imgType, false)).Start ();
			yield return CoroutineV2.WaitTime (1f);
			yield return CoroutineV2.Single (ShowResult()).Start ();
		} else {
			CoroutineV2.Single (ShowCoinAni (index, imgType, isPlaySound)).Start();
		}
	}

	private IEnumerator ShowCoinAni(int index, int imgType, bool isPlaySound){
		if (isPlaySound) {
			SlotController.SlotSoundPool.Play (28404);
		}
		CoinButtons [index].GetComponentInChildren<Animator> ().Play (imgType.ToString());
		yield return CoroutineV2.WaitTime (1.44f);
	}
		
	public void OnClickCoin(int index){
		// A click resets the idle timer before opening the coin.
		noTouchTime = 0;
		CoroutineV2.Single (OpenCoin (index)).Start ();
	}

}
