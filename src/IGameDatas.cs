/// <summary>
/// 資料接口
/// </summary>
public interface IGameDatas : Engine.GameDatas.IGameDatas {

    /// <summary>
    /// 清空資料
    /// </summary>
    void Clear();

}
