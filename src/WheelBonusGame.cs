/*
 * Builds a wheel of evenly spaced items and spins it to a target slot. init lays out the items,
 * run plays a short lead-in and then a long eased spin, and resetRotate undoes the landing offset.
 * Calls therefore go init, run, then resetRotate before the next run.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WheelBonusGame : MonoBehaviour
{
    [HeavyDutyInspector.Comment("wheelItem", HeavyDutyInspector.CommentType.Info)]
    public GameObject WheelItem;

    int _totalSymbol { get; set; }
    Sprite[] symbols { get; set; }
    WheelItem[] _wheelItms { get; set; }

    private void Awake()
    {

    }

    int _wheelIdx { get; set; }
    float[] _runTime = { };
    TweenCallback callback { get; set; }
    float _baseAngle { get; set; }
    float _resetAngle { get; set; }
    public WheelItem[] WheelItms { get { return _wheelItms; } }
    public void init(string path, int total)
    {
        _totalSymbol = total;
        _wheelItms = new WheelItem[_totalSymbol];
        // With 8 items each slot spans 45 degrees and item i is turned by -45 times i; the wheel
        // is then offset by 360 minus half a slot.
        _baseAngle = (360f / total);

        for (int i = 0; i < _totalSymbol; i++)
        {
            var item = this.gameObject.ExAddChild(WheelItem);
            var itm = item.GetComponentInChildren<WheelItem>();
            _wheelItms[i] = itm;
            _wheelItms[i].transform.Rotate(0, 0, -_baseAngle * i);
        }

        this.gameObject.transform.Rotate(0, 0, 360 - (_baseAngle / 2).ExCeiling());
    }

    public void resetRotate()
    {
        this.gameObject.transform.Rotate(0, 0, _resetAngle);
        _resetAngle = 0;
    }

    public void run(int getIdx, TweenCallback fn, float[] runTime)
    {
        _wheelIdx = getIdx;
        callback = fn;
        _runTime = runTime;
        // runTime needs two entries: [0] times the 6-degree lead-in and [1] the main spin.
        this.gameObject.transform.DORotate(new Vector3(0f, 0f, 6f), _runTime[0], RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear)
            .OnComplete(new TweenCallback(doRateWheel));
    }

    void doRateWheel()
    {
        // Indexes count from 1. The spin cancels the 6-degree lead-in, goes seven full turns back
        // and adds (index minus 1) slots. For index 3 on 8 slots rotaVal is 90, so the tween adds
        // -2436, and the later _resetAngle of 270 brings the net turn back to a full circle.
        var rotaVal = (_wheelIdx - 1) * _baseAngle;
        this.gameObject.transform.DORotate(new Vector3(0f, 0f, -2520f + rotaVal - 6f), _runTime[1], RotateMode.LocalAxisAdd)
            .SetEase(Ease.InOutQuad)
            .OnComplete(callback);
        _resetAngle = 360 - rotaVal;
    }
}

public class WheelItem : MonoBehaviour
{
    public Image itemImg;
    public Image Bg;

    private void Awake()
    {
        this.gameObject.SetActive(true);
    }

    public void setImg(Sprite symbol, bool isNativeSize = false)
    {
        itemImg.ExSetSprite(symbol, isNativeSize);
    }

    public void setBgImg(Sprite symbol, bool isNativeSize = false)
    {
        Bg.ExSetSprite(symbol, isNativeSize);
    }
}
