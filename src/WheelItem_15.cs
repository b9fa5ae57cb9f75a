/*
 * Shows one wheel slice as an image or a multiplier text over a background. It switches that
 * background and text between normal and gray looks, which WheelBonusGame_15 uses to mark the
 * winning slice and reset it.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class WheelItem_15 : MonoBehaviour
{
    [Comment("灰階材質", CommentType.Info)]
    public Material GrayMaterial;
    
    [Comment("升級輪盤圖(跟分數文字只會有其一)", CommentType.Info)]
    public Image itemImg;
    [Comment("底圖", CommentType.Info)]
    public Image Bg;
    
    [Comment("底圖Sprite(一般)", CommentType.Info)]
    public Sprite SpriteOriginalBg;
    [Comment("底圖Sprite(灰階)", CommentType.Info)]
    public Sprite SpriteGrayBg;
    private bool _isGray;
    [Comment("分數文字(跟升級輪盤圖只會有其一)", CommentType.Info)]
    public Text NumText;

    private void Awake()
    {
        gameObject.SetActive(true);
        _isGray = false;
    }

    public void setImg(Sprite symbol, bool isNativeSize = false)
    {
        itemImg.ExSetSprite(symbol, isNativeSize);
    }
    public void setBgImg(Sprite symbol,Sprite symbolGray, bool isNativeSize = false)
    {
        Bg.ExSetSprite(symbol, isNativeSize);
        // Both sprites are stored here so that Gray and RecoverFromGray can swap between them
        // later.
        SpriteOriginalBg = symbol;
        SpriteGrayBg = symbolGray;

    }

    public void SetNumText(float num)
    {
        // For example, 2.5 is shown as "*2.5".
        NumText.text = string.Format("*{0}", num);
    }

    public void Gray()
    { 
        // The _isGray flag makes both calls do nothing when repeated, so the sprite and material
        // are only swapped when the state actually changes.
        if(_isGray) return;
        _isGray = true;
        NumText.material = GrayMaterial;
        Bg.ExSetSprite(SpriteGrayBg,true);
    }
    public void RecoverFromGray()
    {            
        if(!_isGray) return;
        _isGray = false;
        // Setting the material to null returns the text to its default material.
        NumText.material = null;
        Bg.ExSetSprite(SpriteOriginalBg,true);
    }
}
