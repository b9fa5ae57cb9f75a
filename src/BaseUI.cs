/*
 * Gives MonoBehaviour UI scripts shared helpers to set or clear Image sprites, Text content and
 * colour, and RawImage textures, and to show or hide a graphic by toggling its GameObject. Every
 * helper except SetImageSprite returns at once when handed a null component, so subclasses can
 * pass inspector fields that were never assigned.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Engine.Datas;

/// <summary>
/// UI管理
/// 自定義了editor的inspector，因此所有子元件的欄位必須為public
/// 繼承者案照此設計另行製作inspctor
/// 製作方法參考 Inspector_BaseUI.cs
/// 放在Editor資料夾則不會被建置(Build)至遊戲
/// 不必擔心會有exception
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
    /// <summary>
    /// 客製化設定Image圖片
    /// </summary>    
    protected void SetImageSprite(Image image, Sprite sprite, bool isNativeSize = true)
    {
        image.ExSetSprite(sprite, isNativeSize);
    }

    /// <summary>
    /// 客製化設定Text內容物
    /// </summary>    
    protected void SetTextContent(Text text, string content)
    {
        // A null Text is ignored; otherwise the content is written and the Text's GameObject is
        // switched on, so a previously hidden label becomes visible as a side effect.
        if (text == null)
        {
            return;
        }

        text.text = content;
        text.gameObject.SetActive(true);
    }

    /// <summary>
    /// 客製化設定Text顏色
    /// </summary>    
    protected void SetTextColor(Text text, Color color)
    {
        if (text == null)
        {
            return;
        }

        text.color = color;
    }

    /// <summary>
    /// 客製化顯示物件
    /// </summary>
    protected void ShowObj(MaskableGraphic obj)
    {
        if (obj == null)
        {
            return;
        }

        obj.gameObject.SetActive(true);
    }

    /// <summary>
    /// 客製化隱藏物件
    /// </summary>
    protected void ClearObj(MaskableGraphic obj)
    {
        if (obj == null)
        {
            return;
        }

        obj.gameObject.SetActive(false);
    }

    /// <summary>
    /// 客製化設定Texture貼圖
    /// 註: 放棄使用文字，故此function先做方便查看用途，非強制實作此function，可以刪除
    /// </summary>  
    protected void SetTexture(RawImage image, string url, int ver = 1)
    {
        if (image == null)
        {
            return;
        }

        image.ExSetTexture(url, ver, StorageType.WeakSave);
    }

    /// <summary>
    /// 客製化設定Texture貼圖
    /// </summary>  
    public IEnumerator RequestTexture(RawImage image, string url, int ver = 1)
    {
        // The coroutine form does the same work as SetTexture and then ends without yielding, so a
        // caller that waits on it resumes on the next step.
        if (image == null)
        {
            yield break;
        }

        image.ExSetTexture(url, ver, StorageType.WeakSave);
    }

    /// <summary>
    /// 清除Texture貼圖
    /// </summary>  
    public void ClearTexture(RawImage image)
    {
        if (image == null)
        {
            return;
        }

        // The component is disabled as well as emptied, because a RawImage with no texture still
        // draws as a plain white rectangle.
        image.texture = null;
        image.enabled = false;
    }

    /// <summary>
    /// 清除Image圖片
    /// </summary>  
    public void ClearImage(Image image)
    {
        if (image == null)
        {
            return;
        }

        // As with ClearTexture, disabling the Image keeps an Image with no sprite from drawing as
        // a white block.
        image.sprite = null;
        image.enabled = false;
    }
}
