/*
 * Holds the scroll view's text in a StringBuilder, copies it into a Text, and trims whole leading
 * lines when the length passes MaxTextCount. After each set or add call, a coroutine waits two
 * frames and then does one of two things. If the view was already near the bottom, it scrolls
 * there. Otherwise it passes the new text to ScrollTextAreaPreviewController to show as a preview.
 * Awake has to run before any set or add call, because it creates the builder and measures the
 * preview height.
 */
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用來管理Scroll View裡的Content, 添加或刪除字
/// </summary>
public class ScrollTextAreaController : MonoBehaviour
{
    /// <summary>
    /// A value of 0 or below turns trimming off.
    /// </summary>
    [Comment("可容納最大字數,超過會把舊的文字刪除(以行為單位進行刪除)")]
    public int MaxTextCount = 3000;
    [Comment("有新訊息時,是否自動捲到最底部顯示")]
    public bool AutoScrollToBottom = true;
    [Comment("當捲軸不再底部時, 新訊息是否已預覽的方式呈現")]
    public bool ShowPreview = true;

    [Background(ColorEnum.Black)]
    public InstanceLink Link;

    private StringBuilder _stringBuilder;
    /// <summary>
    /// Measured once in Awake, so later changes to the preview text's size are not picked up.
    /// </summary>
    private float _previewHeight;

    [System.Serializable]
    public class InstanceLink
    {
        [ComponentSelection]
        public ScrollRect ScrollPanel;
        [ComponentSelection]
        public RectTransform TextAreaPanel;
        [ComponentSelection]
        public Text TextArea;
        [ComponentSelection]
        public Text TextPreview;
        [ComponentSelection]
        public ScrollTextAreaPreviewController TextPreviewController;
        [ComponentSelection]
        public CanvasGroup TextPreviewPanel;
    }

    private void Awake()
    {
        _stringBuilder = new StringBuilder();
        // 計算出Text Preview的高度
        _previewHeight = Link.TextPreview.preferredHeight;
        // 把Text preview隱藏起來
        Link.TextPreviewPanel.alpha = 0;
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// 先清空文字再加上輸入的文字, 並執行捲到底部的函式
    /// </summary>
    /// <param name="text"></param>
    public void SetText(string text)
    {
        ClearText();
        _stringBuilder.Append(text);

        Link.TextArea.text = _stringBuilder.ToString();
        // No preview text is passed, so replacing the whole text can scroll but never shows a
        // preview.
        StartCoroutine(DelayCheckScrollBottomOrPreview());
    }

    /// <summary>
    /// 添加文字, 並執行捲到底部的函式
    /// </summary>
    /// <param name="text"></param>
	public void AddText(string text)
    {
        AddTextAndCheckTextCount(text);
        StartCoroutine(DelayCheckScrollBottomOrPreview(text));
    }

    /// <summary>
    /// 換行添加文字, 並執行捲到底部的函式
    /// </summary>
    /// <param name="text"></param>
    public void AddLineText(string text)
    {
        // The first line is added without a newline so the text does not start with an empty line.
        if (_stringBuilder.Length == 0)
        {
            AddTextAndCheckTextCount(text);
        }
        else
        {
            AddTextAndCheckTextCount("\n" + text);
        }
        // The preview gets the new line without its leading newline.
        StartCoroutine(DelayCheckScrollBottomOrPreview(text));
    }

    /// <summary>
    /// 添加文字並檢查是否超過最大字數
    /// </summary>
    /// <param name="text"></param>
    public void AddTextAndCheckTextCount(string text)
    {
        _stringBuilder.Append(text);

        if (MaxTextCount > 0)
        {
            // Example with MaxTextCount 10 and content "abc\ndefgh\nij" (12 characters): "abc\n"
            // is removed, leaving 8 characters, and the loop stops.
            while (_stringBuilder.Length > MaxTextCount)
            {
                int idx = _stringBuilder.ToString().IndexOf('\n');
                // With no newline left, one over-long line is kept whole; breaking here also keeps
                // the loop from running forever.
                if (idx < 0)
                {
                    break;
                }
                _stringBuilder.Remove(0, idx + 1);
            }
        }

        Link.TextArea.text = _stringBuilder.ToString();
    }

    /// <summary>
    /// 清空顯示的文字
    /// </summary>
    public void ClearText()
    {
        Link.TextArea.text = " ";
        Link.TextArea.text = string.Empty;
        // Setting Length to 0 empties the builder but keeps its buffer.
        _stringBuilder.Length = 0;
        // In ScrollRect, 1 is the top and 0 is the bottom.
        Link.ScrollPanel.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// 檢查是否需要捲到底部或顯示預覽文字
    /// </summary>
    /// <param name="previewText"></param>
    /// <returns></returns>
    IEnumerator DelayCheckScrollBottomOrPreview(string previewText = null)
    {
        // 紀錄scroll歸0之前的位置
        float preScrollPos = Link.ScrollPanel.verticalNormalizedPosition;

        // Two frames pass before the content size is read, giving the layout time to resize for
        // the new text.
        yield return null;
        yield return null;
        // 計算出Text preview應該在的位置
        float previewPercentage = _previewHeight / Link.TextAreaPanel.sizeDelta.y;

        // 判斷是否有自動捲到底部
        bool hasScrollToBottom = false;

        // 是否需要自動捲到底部
        if (AutoScrollToBottom)
        {
            // 目前所在的位置是否小於預覽文字所佔的比例
            if (preScrollPos < previewPercentage)
            {
                // Example: a preview height of 30 over a content height of 600 gives 0.05. If the
                // view sat within the last 5% before the text was added, it snaps to the bottom.
                hasScrollToBottom = true;
                Link.ScrollPanel.verticalNormalizedPosition = 0;
            }
        }

        // 需要顯示預覽文字 且 沒有自動捲到底部
        if (ShowPreview && !hasScrollToBottom && !string.IsNullOrEmpty(previewText))
        {
            // A preview shows only when the view was not snapped down, such as when it was
            // scrolled up or auto-scroll is off.
            Link.TextPreviewController.ShowPreview(previewText);
        }
    }
}
