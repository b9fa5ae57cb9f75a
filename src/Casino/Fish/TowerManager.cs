/*
 * Runs the per-seat tower panels of the fish game. Init subscribes handlers to
 * FishController.CommonData.Event and puts every panel in its waiting state. Clear stops this
 * component's coroutines and removes the same handlers. Events carry a seat index and create,
 * refresh or remove a TowerObject kept in _towerObjs. GetTowerInfo maps that index to a panel and
 * reverses the order when the local player's index is 2 or higher. Skill and boss-kill shows for a
 * tower run one at a time through TowerObject.IsTowerAniEnd and NextTowerAni, and ShowSkillEnd
 * replays queued shows after a timed pause.
 */
namespace Casino.Fish
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Common;
    using Common.Data;
    using Common.Settings;
    using DG.Tweening;
    using Engine.Facebook;
    using Engine.GameDatas;
    using EngineU5;
    using Facebook.Unity;
    using HeavyDutyInspector;
    using UnityEngine;
    using UnityEngine.UI;

    public class TowerManager : MonoBehaviour
    {
        /// <summary>
        /// 玩家塔資訊
        /// </summary>
        [SerializeField, Comment("玩家塔資訊物件", CommentType.Info)]
        private TowerInfo[] PlayerTowerInfo;

        /// <summary>
        /// 塔資源
        /// </summary>
        [SerializeField, Comment("塔資源", CommentType.Info)]
        private GameObject SourceTower;

        /// <summary>
        /// 玩家攻擊範圍
        /// </summary>
        [SerializeField, Comment("玩家攻擊範圍", CommentType.Info)]
        private UserAtkArea _userAtkArea;

        /// <summary>
        /// Live towers keyed by seat index, not by panel slot. Init creates the dictionary, and
        /// CheckTowerObjExist reads it without a null check, so event handlers depend on Init
        /// having run first.
        /// </summary>
        private Dictionary<int, TowerObject> _towerObjs { get; set; }

        /// <summary>
        /// Gaps that ShowScore adds between its first and second score pieces and between its
        /// second and third pieces. offsetMid is added to the scaled position when the score fits
        /// within half the screen width.
        /// </summary>
        private const int offsetW1 = 18;

        private const int offsetW2 = 15;

        private const int offsetMid = 28;

        /// <summary>
        /// Horizontal anchors for the score panel. ShowScore uses the positive baseLR for seat
        /// indexes 0 and 2, and the negative baseYR for every other index.
        /// </summary>
        private const float baseYR = -199.5f;

        private const float baseLR = 199.5f;

        /// <summary>
        /// Seconds before a boss banner is destroyed, a boss-kill skill panel is closed, or an
        /// auto-hidden score is hidden.
        /// </summary>
        private float _closeInfoT = 3f;

        /// <summary>
        /// The three CanClick flags are set only by CheckUserCanClick and cleared together by
        /// UserCantClick.
        /// </summary>
        public bool CanClickBetUp { get; private set; }

        public bool CanClickBetDown { get; private set; }

        public bool CanClickChangeWeapon { get; private set; }

        private readonly float maxW = Config.ScreenWidth / 2;

        private float lvUpLX = 210f;

        private float lvUpRX = 710f;

        private float lvUpY = -180f;

        public void Init()
        {
            // 新增塔
            FishController.CommonData.Event.AddCallback(FishEventType.ADD_TOWER, AddTower);

            // 更新塔
            FishController.CommonData.Event.AddCallback(FishEventType.UPDATE_TOWER, UpdateTower);

            // 移除塔
            FishController.CommonData.Event.AddCallback(FishEventType.REMOVE_TOWER, RemoveTower);

            // 武器改變種類
            FishController.CommonData.Event.AddCallback(FishEventType.CHANGE_WEAPON_TYPE, ChangeWeaponType);

            // 武期改變倍數
            FishController.CommonData.Event.AddCallback(FishEventType.CHANGE_WEAPON_MULTIPLE, ChangeWeaponMultiple);

            // 王鱼出現
            FishController.CommonData.Event.AddCallback(FishEventType.BOSS_COMMING, BossComming);

            // 塔演出動畫
            FishController.CommonData.Event.AddCallback(FishEventType.TOWER_SHOW_ANI, TowerShowAni);

            // 塔演出動畫結束
            FishController.CommonData.Event.AddCallback(FishEventType.TOWER_ANI_END, TowerAniEnd);

            // 塔元件
            _towerObjs = new Dictionary<int, TowerObject>();

            // 沒有玩家
            for (int key = 0; key < this.PlayerTowerInfo.Length; key++)
            {
                this.NoPlayer(key);
                var info = this.GetTowerInfo(key);
                // The label follows the seat index, not the array slot. When IndexMine is 2 or
                // more, seat 0 is drawn on PlayerTowerInfo[3] and still reads "1P".
                info.TxPlayer.text = (key + 1).ToString() + "P";
                info.GetScore.SetActive(false);

                // 技能
                info.UISkill.SetActive(false);
                info.UIHighestMultiple.SetActive(false);
                info.UITimeCount.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the waiting view and hides the player info on the seat's panel. Init calls it for
        /// every seat, and RemoveTower calls it when a player leaves.
        /// </summary>
        private void NoPlayer(int index)
        {
            var info = this.GetTowerInfo(index);
            info.UIMain.SetActive(true);
            info.UIWait.SetActive(true);
            info.UIInfo.SetActive(false);
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            // Stopping coroutines first means a pending WaitToDel, ShowSkillEnd or ShowScore
            // cannot touch panels after teardown.
            CoroutineV2.StopCoroutinesBy(this, true);

            // Each removal pairs with one AddCallback in Init and uses the same handler method.
            FishController.CommonData.Event.RemoveCallback(FishEventType.ADD_TOWER, AddTower);
            FishController.CommonData.Event.RemoveCallback(FishEventType.UPDATE_TOWER, UpdateTower);
            FishController.CommonData.Event.RemoveCallback(FishEventType.REMOVE_TOWER, RemoveTower);
            FishController.CommonData.Event.RemoveCallback(FishEventType.CHANGE_WEAPON_TYPE, ChangeWeaponType);
            FishController.CommonData.Event.RemoveCallback(FishEventType.CHANGE_WEAPON_MULTIPLE, ChangeWeaponMultiple);
            FishController.CommonData.Event.RemoveCallback(FishEventType.BOSS_COMMING, BossComming);
            FishController.CommonData.Event.RemoveCallback(FishEventType.TOWER_SHOW_ANI, TowerShowAni);
            FishController.CommonData.Event.RemoveCallback(FishEventType.TOWER_ANI_END, TowerAniEnd);

            _userAtkArea.Clear();
        }

        /// <summary>
        /// Destroys a spawned object after a delay. BossComming uses it with _closeInfoT for its
        /// banner.
        /// </summary>
        private IEnumerator WaitToDel(GameObject obj, float sec)
        {
            yield return CoroutineV2.WaitTime(sec);
            Destroy(obj);
        }

        /// <summary>
        /// Closes a boss-kill show. Those shows never mark the tower busy, so ShowSkillEnd does not
        /// run for them and this coroutine hides the panel instead.
        /// </summary>
        private IEnumerator WaitToCloseSkill(TowerInfo info, GameObject obj)
        {
            yield return CoroutineV2.WaitTime(_closeInfoT);
            info.UISkill.SetActive(false);
            Destroy(obj);
        }

        /// <summary>
        /// 取得元件
        /// </summary>
        public TowerInfo GetTowerInfo(int index)
        {
            // 畫面視窗是以玩家本身為P1，這部份只是做個資訊對應而已，不需要全改為2自己為P2
            if (FishController.CommonData.IndexMine >= 2)
            {
                // P1 可接定塔為 3
                if (index == 0)
                {
                    // Seats are mirrored 0↔3 and 1↔2. For example, with IndexMine 2, the local
                    // seat 2 is drawn on PlayerTowerInfo[1].
                    index = 3;
                }
                // P2 可接定塔為 2
                else if (index == 1)
                {
                    index = 2;
                }
                // P3 可接定塔為 1
                else if (index == 2)
                {
                    index = 1;
                }
                // P4 可接定塔為 0
                else if (index == 3)
                {
                    index = 0;
                }
            }

            // Indexes outside 0–3 are never remapped and address the array directly, so an index
            // past PlayerTowerInfo.Length throws.
            TowerInfo info = this.PlayerTowerInfo[index];
            return info;
        }

        /// <summary>
        /// 檢查塔物件是否存在
        /// </summary>
        /// <param name="index">Index.</param>
        private bool CheckTowerObjExist(int index)
        {
            return _towerObjs.ContainsKey(index);
        }

        /// <summary>
        /// 取得塔元件
        /// </summary>
        /// <returns>The tower.</returns>
        public TowerObject GetTowerObj(int index)
        {
            // Returns null before Init and for empty seats. TowerShowAni and ShowSkillEnd treat
            // null as "no tower".
            if (this._towerObjs == null || !CheckTowerObjExist(index))
            {
                return null;
            }

            TowerObject tower = this._towerObjs[index];
            return tower;
        }

        /// <summary>
        /// 新增塔
        /// </summary>
        private void AddTower(params object[] param)
        {
            // param[0] is the seat index. A repeated add for an occupied seat is ignored, so no
            // second tower is stacked.
            int index = (int)param[0];
            if (CheckTowerObjExist(index))
            {
                return;
            }

            TowerInfo info = GetTowerInfo(index);

            // 塔物件
            TowerObject tower = info.TowerPoints.ExAddChild(this.SourceTower).GetComponent<TowerObject>();
            // Loads ThisTowerData from CommonData. Every step below reads tower.ThisTowerData, so
            // this call must come first.
            tower.SetData(this, index);
            _towerObjs.Add(index, tower);
            // Switches the panel from waiting to info view. The steps after this reuse the regular
            // handlers: ChangeWeaponMultiple writes the bet text, and for the local seat it also
            // sets the bet index and button state. UpdateTower writes other players' money.
            info.UIWait.SetActive(false);
            info.UIInfo.SetActive(true);

            // 加分
            info.GetScore.SetActive(false);

            // 技能
            info.UISkill.SetActive(false);
            info.UIHighestMultiple.SetActive(false);
            info.UITimeCount.SetActive(false);

            // 使用者功能初始化
            if (tower.ThisTowerData.IsUser)
            {
                // The attack area is bound only to the local player's tower.
                _userAtkArea.Init(this, tower);
            }

            // 標題 顯示倍數
            this.ChangeWeaponMultiple(new object[] { tower.ThisTowerData.Index, tower.ThisTowerData.BetLevel });

            // 頭像
            this.UpdatePic(info, tower.ThisTowerData.FBID);

            // 金額
            this.UpdateTower(new object[] { tower.ThisTowerData.Index });

            // 按鈕
            info.BtnDown.gameObject.SetActive(tower.ThisTowerData.IsUser);
            // Bet and switch buttons exist only on the local player's panel.
            info.BtnUp.gameObject.SetActive(tower.ThisTowerData.IsUser);
            info.BtnSwitch.gameObject.SetActive(tower.ThisTowerData.IsUser);

            // 名字
            info.TxNameMyself.gameObject.SetActive(tower.ThisTowerData.IsUser);
            info.TxNameOther.gameObject.SetActive(!tower.ThisTowerData.IsUser);
            info.BgMy.SetActive(tower.ThisTowerData.IsUser);
            info.BgOther.SetActive(!tower.ThisTowerData.IsUser);
            info.TxNameMyself.text = tower.ThisTowerData.Name;
            info.TxNameOther.text = tower.ThisTowerData.Name;

            // 項目
            info.TxBonus.transform.parent.gameObject.SetActive(tower.ThisTowerData.IsUser);
            // Only the local player sees a contribution value, read from UserData. Other panels
            // get an empty string.
            info.TxBonus.text = tower.ThisTowerData.IsUser ? GameDatasManager.Get<UserData>().Contribution.ExFormatNumberWithComma() : string.Empty;
        }

        /// <summary>
        /// 更新塔上顯示資訊
        /// </summary>
        private void UpdateTower(params object[] param)
        {
            // Money is read from CommonData's TowerData. Seats without a TowerObject and the local
            // player's own seat are skipped, so this writes only other players' money text.
            int index = (int)param[0];
            TowerData info = FishController.CommonData.GetTower(index);

            // 自己不用更新金額
            if (info.IsUser || !CheckTowerObjExist(info.Index))
            {
                return;
            }

            TowerInfo ptInfo = GetTowerInfo(info.Index);
            ptInfo.TxMoney.text = info.Money.ExFormatNumberWithComma();
        }

        /// <summary>
        /// 移除塔
        /// </summary>
        private void RemoveTower(params object[] param)
        {
            // Removing an empty seat does nothing.
            int index = (int)param[0];
            if (!CheckTowerObjExist(index))
            {
                return;
            }

            FishController.CommonData.RemoveTower(index);

            // This must be fetched before the dictionary entry is removed below, because
            // GetTowerObj returns null afterwards.
            TowerObject tower = this.GetTowerObj(index);
            tower.Remove();

            _towerObjs.Remove(index);

            TowerInfo info = GetTowerInfo(index);
            // Destroys the spawned tower object under TowerPoints. tower.Remove above only cleared
            // its inner content.
            info.TowerPoints.ExRemoveAllChildren();

            this.NoPlayer(index);
        }

        /// <summary>
        /// 檢查使用者按鈕是否可點
        /// </summary>
        private void CheckUserCanClick(int index)
        {
            // All three flags are cleared and the attack area is stopped before they are
            // recomputed, so an old true value cannot carry over. The weapon-switch flag is always
            // set back to true at the end.
            UserCantClick();
            TowerInfo info = this.GetTowerInfo(index);

            UnityEngine.UI.Button btnUp = info.BtnUp;
            // Limits are checked for the current room setting ID. At the highest bet level BtnUp
            // becomes non-interactable while BtnDown stays enabled, and the reverse happens at the
            // lowest level.
            bool isClick = !FishController.CommonData.IsMaxBetLevel(FishController.Instance.Setting.ID);
            this.CanClickBetUp = isClick;
            btnUp.interactable = isClick;

            UnityEngine.UI.Button btnDown = info.BtnDown;
            isClick = !FishController.CommonData.IsMinBetLevel(FishController.Instance.Setting.ID);
            this.CanClickBetDown = isClick;
            btnDown.interactable = isClick;

            this.CanClickChangeWeapon = true;
        }

        /// <summary>
        /// 使用者不能點了
        /// </summary>
        public void UserCantClick()
        {
            // Public so other components can freeze the local player's input. It also stops any
            // attack running in the attack area.
            this.CanClickChangeWeapon = false;
            this.CanClickBetUp = false;
            this.CanClickBetDown = false;
            this._userAtkArea.StopAtk();
        }

        /// <summary>
        /// 武器改變種類
        /// </summary>
        private void ChangeWeaponType(params object[] param)
        {
            // param[0] is the seat index and param[1] the new WeaponType as an int.
            int index = (int)param[0];
            if (!CheckTowerObjExist(index))
            {
                return;
            }

            int type = (int)param[1];

            TowerObject tower = this.GetTowerObj(index);

            if (index != FishController.CommonData.IndexMine)
            {
                // Other players' queued firing angles are discarded. Without this,
                // TowerObject.Update would keep firing the old weapon's angles with the new
                // weapon.
                while (tower.ThisTowerData.AtkPoses.Count > 0)
                {
                    tower.ThisTowerData.AtkPoses.ExRemoveAt<int>(0);
                }
            }
            else
            {
                // For the local seat, button state is recomputed instead.
                CheckUserCanClick(index);
            }

            // The tower records its last regular type and swaps its base style when crossing
            // between regular and special types.
            tower.ChangeWeaponType(type);
        }

        /// <summary>
        /// 武器改變型態利用倍數
        /// </summary>
        private void ChangeWeaponMultiple(params object[] param)
        {
            int index = (int)param[0];
            if (!CheckTowerObjExist(index))
            {
                return;
            }

            // param[1] is the bet level. AddTower sends the tower's stored BetLevel here.
            int lv = (int)param[1];
            TowerObject tower = this.GetTowerObj(index);
            if (index != FishController.CommonData.IndexMine)
            {
                while (tower.ThisTowerData.AtkPoses.Count > 0)
                {
                    tower.ThisTowerData.AtkPoses.ExRemoveAt<int>(0);
                }
            }
            else
            {
                // The chosen level is stored per room setting ID before the local buttons are
                // recomputed.
                FishController.CommonData.SetBetIndex(FishController.Instance.Setting.ID, lv);
                CheckUserCanClick(index);
            }

            tower.ChangeWeaponMultiple(lv);

            TowerInfo info = GetTowerInfo(index);
            // The panel shows GetTotalBet(lv), the bet amount for that level, rather than the
            // level number itself.
            info.TxBetMoney.text = FishController.CommonData.GetTotalBet(lv).ExFormatNumberWithComma();
        }

        /// <summary>
        /// 王鱼出現
        /// </summary>
        private void BossComming(params object[] param)
        {
            // param[0] selects which banner resource is spawned. The banner is destroyed after
            // _closeInfoT.
            int index = (int)param[0];
            GameObject textObj = this.gameObject.ExAddChild(FishController.GetSource(FishSourceType.FISH_KING_COMMING, index));
            CoroutineV2.Single(WaitToDel(textObj, _closeInfoT)).Start(this);
        }

        /// <summary>
        /// 塔演出動畫
        /// </summary>
        /// <param name="param">Parameter.</param>
        private void TowerShowAni(params object[] param)
        {
            // param[1] must carry either SkillData or a nonzero FishBodyId. If both are missing,
            // the entry is logged as an error and dropped.
            int index = (int)param[0];
            TowerAniInfo info = (TowerAniInfo)param[1];

            TowerObject tower = this.GetTowerObj(index);
            if (tower == null)
            {
                return;
            }

            if (info.SkillData == null && info.FishBodyId == 0)
            {
                Debug.LogError("錯誤設定");
                return;
            }

            // While a skill show is running, new shows wait in NextTowerAni. ShowSkillEnd replays
            // them in arrival order.
            if (tower.IsTowerAniEnd == false)
            {
                tower.NextTowerAni.Add(info);
                return;
            }

            TowerInfo twInfo = GetTowerInfo(index);
            twInfo.UISkill.SetActive(true);

            // The UISkill layout is fixed: child 0 holds the animation content and child 1 the bet
            // row, whose child 1 is the bet text. The bet row is hidden when Bet is 0.
            Transform bet = twInfo.UISkill.transform.GetChild(1);
            bet.gameObject.SetActive(info.Bet != 0);
            bet.GetChild(1).GetComponent<Text>().text = info.Bet.ExFormatNumberWithComma();

            Transform content = twInfo.UISkill.transform.GetChild(0);
            GameObject obj = null;
            // Set even when SkillData is null, so a boss-kill show clears any earlier skill on the
            // tower data.
            tower.ThisTowerData.SkillData = info.SkillData;

            // 如果有技能
            if (info.SkillData != null)
            {
                // A skill show keeps the tower busy until ShowSkillEnd, which TowerAniEnd starts,
                // sets IsTowerAniEnd back to true.
                tower.IsTowerAniEnd = false;

                obj = content.gameObject.ExAddChild(FishController.GetSource(FishSourceType.FISH_SKILL, info.SkillData.WType));
                this.TowerShowScore(index, info.Money);
                // Routes through the normal handler. The tower switches to the skill's weapon,
                // other players' queued angles are dropped, and the local seat's buttons are
                // recomputed.
                this.ChangeWeaponType(new object[] { index, info.SkillData.WType });
            }
            else if (info.FishBodyId != 0)
            {
                // A boss-kill show does not mark the tower busy and closes itself through
                // WaitToCloseSkill.
                obj = content.gameObject.ExAddChild(FishController.GetSource(FishSourceType.FISH_KING_DEAD, info.FishBodyId));
                this.TowerShowScore(index, info.Money);

                CoroutineV2.Single(WaitToCloseSkill(twInfo, obj)).Start(this);
            }
        }

        /// <summary>
        /// 演出動畫結束
        /// </summary>
        private void TowerAniEnd(params object[] param)
        {
            // param[0] is the seat index. param[1] supplies the Bet and Money values passed on to
            // ShowSkillEnd.
            int id = (int)param[0];
            TowerAniInfo info = (TowerAniInfo)param[1];

            CoroutineV2.Single(this.ShowSkillEnd(id, info.Bet, info.Money)).Start(this);
        }

        private IEnumerator ShowSkillEnd(int index, int bet, double money)
        {
            TowerObject towerScrip = GetTowerObj(index);

            // 物件不見
            if (towerScrip == null)
            {
                yield break;
            }

            // The final score is shown without auto-hide. This coroutine hides it together with
            // the skill panel after _closeInfoT.
            CoroutineV2.Single(this.ShowScore(index, money, false)).Start(this);

            yield return CoroutineV2.WaitTime(_closeInfoT);

            // 技能關閉
            TowerInfo info = GetTowerInfo(index);
            info.UISkill.SetActive(false);
            info.GetScore.SetActive(false);

            // 舊技能消失
            Transform skillContent = info.UISkill.transform.GetChild(0);
            // Clears the old animation so the next show starts with an empty container.
            skillContent.gameObject.ExRemoveAllChildren();

            // 看看後面有沒有演出
            if (towerScrip.NextTowerAni.Count > 0)
            {
                // 是否換抓到魚
                yield return CoroutineV2.WaitTime(0.5f);

                // Takes the oldest queued show. IsTowerAniEnd is set to true before calling
                // TowerShowAni, otherwise TowerShowAni would just queue the entry again.
                TowerAniInfo towerAni = towerScrip.NextTowerAni.ExRemoveAt<TowerAniInfo>(0);

                // 有下一場動畫 可以繼續跑動畫
                towerScrip.IsTowerAniEnd = true;

                TowerShowAni(new object[] { index, towerAni });
            }
            else
            {
                // 沒有下一場動畫準備結束
                towerScrip.IsTowerAniEnd = true;

                // Once the queue is empty, the tower goes back to the regular weapon it had before
                // its first skill switch.
                ChangeWeaponType(new object[] { index, (int)towerScrip.LastWeaponType });
            }
        }

        /// <summary>
        /// 塔演出 數字
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="money">Money.</param>
        private void TowerShowScore(int index, double money)
        {
            // A score is not started while the skill panel is visible, or for a seat with no
            // tower.
            var info = GetTowerInfo(index);
            if (info.UISkill.activeInHierarchy)
            {
                return;
            }
            if (CheckTowerObjExist(index))
            {
                CoroutineV2.Single(this.ShowScore(index, money)).Start(this);
            }
        }

        private IEnumerator ShowScore(int index, double money, bool autoHide = true)
        {
            var info = GetTowerInfo(index);
            var artWord1 = info.GetScore.transform.GetChild(0);
            var artWord2 = info.GetScore.transform.GetChild(1);
            var artWord3 = info.GetScore.transform.GetChild(2);

            // The amount text is written before measuring, because the layout below depends on its
            // character count.
            artWord2.GetComponent<Text>().text = money.ExFormatNumberWithComma();
            info.GetScore.SetActive(true);

            // Lays the three pieces out left to right. For example, with piece 1 at x=0 and 100
            // wide, offsetW1 gives 118. Amount text "1,000" at scale 0.5 adds 5·128·0.5 = 320, and
            // (5−1)·(10+2) = 48 with spacing 2. Adding offsetW2 gives piece 3 at x=501.
            var artWord1X = artWord1.localPosition.x;
            var artWord3X = artWord1X + artWord1.GetComponent<RectTransform>().sizeDelta.x + offsetW1;
            var artWord2W = artWord2.GetComponent<Text>().text.Length * 128 * artWord2.localScale.x;
            artWord3X = artWord3X + artWord2W + ((artWord2.GetComponent<Text>().text.Length - 1) * (10 + artWord2.GetComponent<TextSpacing>()._textSpacing));
            artWord3X = artWord3X + offsetW2;
            artWord3.localPosition = new Vector2(artWord3X, artWord3.localPosition.y);

            // Total width is the start of piece 3 plus its own width. For example, with piece 3 80
            // wide: 501 + 80 = 581.
            var w = artWord3X - artWord1.localPosition.x + artWord3.GetComponent<RectTransform>().sizeDelta.x;
            var checkPosX = (index == 0 || index == 2) ? baseLR : baseYR;
            info.GetScore.GetComponent<RectTransform>().sizeDelta = new Vector2(w, artWord1.GetComponent<RectTransform>().sizeDelta.y);

            // Narrow scores are scaled toward the anchor. For example, with a screen width of 1280
            // and w=581, seat 0 gives 581/640·199.5 + 28 ≈ 209.1 and seat 1 gives ≈ −153.1.
            if (w <= (Config.ScreenWidth / 2))
            {
                checkPosX = (w / (Config.ScreenWidth / 2)) * checkPosX + offsetMid;
                info.GetScore.transform.localPosition = new Vector2(checkPosX, info.GetScore.transform.localPosition.y);
            }
            else
            {
                // Wider scores are pushed outward by the overflow beyond half the screen, keeping
                // the anchor's sign.
                if (checkPosX > 0)
                {
                    checkPosX += (w - (Config.ScreenWidth / 2));
                }
                else
                {
                    checkPosX -= (w - (Config.ScreenWidth / 2));
                }

                info.GetScore.transform.localPosition = new Vector2(checkPosX, info.GetScore.transform.localPosition.y);
            }

            // ShowSkillEnd passes false and hides the score itself.
            if (autoHide)
            {
                yield return CoroutineV2.WaitTime(_closeInfoT);
                info.GetScore.SetActive(false);
            }
        }

        private void UpdatePic(TowerInfo info, string FBID)
        {
            // An empty FBID or "0" hides the head image. Otherwise a 150×150 picture is requested,
            // and UpdateFBPicture applies it later.
            if (FBID != string.Empty && FBID != "0")
            {
                FacebookManager.GetUserPicture(FBID, info.UIFBHead, 150, 150, UpdateFBPicture);
            }
            else
            {
                info.UIFBHead.gameObject.SetActive(false);
            }
        }

        private void UpdateFBPicture(string fbid, RawImage img, Texture2D texture)
        {
            // The picture is applied only if some occupied seat still has that FBID. A picture
            // that arrives after its player has left is dropped.
            var index = -1;
            for (var i = 0; i < this.PlayerTowerInfo.Length; i++)
            {
                if (!this.CheckTowerObjExist(i))
                {
                    continue;
                }

                var tower = FishController.CommonData.GetTower(i);
                if (fbid == tower.FBID)
                {
                    index = i;
                    break;
                }
            }

            if (index == -1 || img == null)
            {
                return;
            }

            img.texture = texture;
            img.enabled = true;
            img.gameObject.SetActive(true);
        }
    }
}
