using Engine.TableV3;

/// <summary>
/// 收集頁 (SlotCollectPanel_代幣類型): 每一頁一本, 用代幣開格子; 頁數是 #collect_代幣類型#collect 的列數
/// </summary>
public abstract class BaseCollectPanel : BaseGameUI
{
    /// <summary>
    /// 現在看的頁
    /// </summary>
    protected int _currentPage { get; set; }

    /// <summary>
    /// 代幣類型 (SlotCollectPanel_N 的 N)
    /// </summary>
    protected int _collectId
    {
        get
        {
            string name = GetType().Name;
            return int.Parse(name.Substring(name.LastIndexOf('_') + 1));
        }
    }

    /// <summary>
    /// 總頁數
    /// </summary>
    protected int _maxPage
    {
        get
        {
            var table = TableManager.GetTable("#collect_" + _collectId.ToString("D3") + "#collect");
            int count = 0;
            while (table != null && table.ContainsRow(count + 1))
            {
                count++;
            }
            return count;
        }
    }

    protected SlotCommonData CommonData
    {
        get { return SlotController.CommonData; }
    }

    /// <summary>
    /// 換頁
    /// </summary>
    protected virtual void SetPage(int page)
    {
        _currentPage = page;
    }

    /// <summary>
    /// 關閉收集頁
    /// </summary>
    protected void OnCanel()
    {
        Close();
    }
}
