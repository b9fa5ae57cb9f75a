/*
 * Drives one bonus-game symbol's visuals and shown rate. InitMember looks up the child objects by
 * name and maps each non-None status to its overlay object. InitUI then greys the symbol, turns
 * off its highlight, resets it to status None and shows the base rate. SetStaus is a coroutine
 * that hides the current overlay, plays a sound, the shield animation and the upgrade effect, then
 * shows the new overlay and rescales the rate by a configured multiplier. InitMember must run
 * before the other methods, because they use the objects it finds and the map it fills.
 */
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

public class BonusSymbol_14 : MonoBehaviour
{
    /// <summary>
    /// The numeric values serve both as keys into _statusObjsMap and as offsets added to 1014 when
    /// reading the multiplier setting, so reordering them changes both. For example, Upgrade2 (2)
    /// reads key 1016.
    /// </summary>
    public enum Enum_SymbolStatus
    {
        None,

        Upgrade1,

        Upgrade2,

        IsZone
    }

    #region 屬性區
    [Comment("原本的圖標圖", CommentType.Info)]
    GameObject ObjOrigin;

    [Comment("轉動時的高亮圖", CommentType.Info)]
    GameObject ObjLight;

    [Comment("升階圖1", CommentType.Info)]
    GameObject ObjUpgrade1;

    [Comment("升階圖2", CommentType.Info)]
    GameObject ObjUpgrade2;

    [Comment("區域間隔圖", CommentType.Info)]
    GameObject ObjZone;

    [Comment("升階特效", CommentType.Info)]
    GameObject UpgradeEffect;

    [Comment("盾牌升階動畫", CommentType.Info)]
    Animator ShieldAnim;

    private int _symbolIndex { get; set; }

    [Comment("倍率文字", CommentType.Info)]
    public Text TxtRate;

    [Comment("圖標用的灰階材質", CommentType.Info)]
    public Material GrayMaterial;

    public Enum_SymbolStatus CurrentStatus { get; set; }

    private int _originalRate { get; set; }

    /// <summary>
    /// Only Upgrade1, Upgrade2 and IsZone get entries. None has no overlay, so leaving None hides
    /// nothing.
    /// </summary>
    private Dictionary<int, GameObject> _statusObjsMap = new Dictionary<int, GameObject>();
    #endregion

    public void InitMember()
    {
        ObjOrigin = gameObject.transform.Find("Img").gameObject;
        ObjLight = gameObject.transform.Find("Light").gameObject;
        ObjUpgrade1 = gameObject.transform.Find("Upgrade1").gameObject;
        ObjUpgrade2 = gameObject.transform.Find("Upgrade2").gameObject;
        ObjZone = gameObject.transform.Find("Zone").gameObject;
        UpgradeEffect = gameObject.transform.Find("Effect").gameObject;
        ShieldAnim = gameObject.GetComponent<Animator>();

        // Add throws on a duplicate key, so a second InitMember call on the same symbol fails
        // here.
        _statusObjsMap.Add((int)Enum_SymbolStatus.Upgrade1, ObjUpgrade1);
        _statusObjsMap.Add((int)Enum_SymbolStatus.Upgrade2, ObjUpgrade2);
        _statusObjsMap.Add((int)Enum_SymbolStatus.IsZone, ObjZone);
    }

    public void InitUI(int rate,int index)
    {
        _symbolIndex = index;
        //隱藏升階特效
        UpgradeEffect.SetActive(false);
        //先關閉披薩圖騰
        LitUpPizza(false);
        //先關閉盾牌圖騰
        LitUpShield(false);
        CoroutineV2.Single(SetStaus(Enum_SymbolStatus.None)).Start(this);

        _originalRate = rate;
        TxtRate.text = "*" + _originalRate.ToString();
    }

    public IEnumerator SetStaus(Enum_SymbolStatus newStatus)
    {
        // Asking for the current status again returns at once, so no sound replays and the
        // multiplier is not applied a second time.
        if (CurrentStatus == newStatus) 
            yield break;

        if (_statusObjsMap.ContainsKey((int)CurrentStatus))
            _statusObjsMap[(int)CurrentStatus].SetActive(false);

        if (newStatus != Enum_SymbolStatus.None)
        {
            switch (newStatus)
            {
                case Enum_SymbolStatus.Upgrade1:
                case Enum_SymbolStatus.Upgrade2:
                    SlotController.SlotSoundPool.Play(14406);
                    break;
                case Enum_SymbolStatus.IsZone:
                    SlotController.SlotSoundPool.Play(14407);
                    break;
                case Enum_SymbolStatus.None:
                    break;
                default:
                    break;
            }

            //開盾牌圖騰&升階特效
            LitUpShield(true);
            PlayUpgradeEffect();

            yield return CoroutineV2.WaitTime(0.4f).Start();

            // Indexing directly is valid here because newStatus is not None, and every other
            // status has a map entry.
            _statusObjsMap[(int)newStatus].SetActive(true);

            //等待動畫播完
            yield return CoroutineV2.WaitTime(0.45f).Start();

            // For example, Upgrade1 reads setting 1015 for game 14. If that setting is 2 and the
            // original rate is 5, the text becomes "*10".
            RateMultiplyBy((int)CSSettingsV3.SlotFixedBvalue(14, 1014 + (int)newStatus));
        }

        // CurrentStatus changes only after the 0.85 s of waits above, so until then it still
        // reports the old status.
        CurrentStatus = newStatus;
    }

    public void LitUpPizza(bool yes)
    {
        ObjLight.SetActive(yes);
    }

    public void LitUpShield(bool yes)
    {
        var Image = ObjOrigin.GetComponent<Image>();
        // A null material falls back to the Image's default look, while GrayMaterial renders it
        // greyed out.
        Image.material = yes ? null : GrayMaterial;
    }

    public void RateMultiplyBy(int rate)
    {
        // The factor multiplies the stored original rate, not the shown value, so a later upgrade
        // replaces the earlier factor instead of compounding it.
        TxtRate.text = "*" + (_originalRate * rate).ToString();
    }

    private void PlayUpgradeEffect()
    {
        // The state name comes from the symbol index, so index 3 plays "levelup_3" on layer 0.
        ShieldAnim.Play("levelup_" + _symbolIndex.ToString(), 0);
        // Deactivating and then reactivating restarts the effect even when it is already active.
        UpgradeEffect.SetActive(false);
        UpgradeEffect.SetActive(true);
    }
}
