using System.Collections;

namespace Engine.Ad.Core
{
    /// <summary>
    /// 播放獎勵式廣告，yield 等到播放結束後再讀取結果
    /// </summary>
    public interface IAdPlayerEnumerator : IEnumerator
    {
        /// <summary>
        /// 是否看完廣告並取得獎勵
        /// </summary>
        bool Success { get; }

        /// <summary>
        /// 獎勵數量
        /// </summary>
        double RewardAmount { get; }

        /// <summary>
        /// 獎勵類型
        /// </summary>
        string RewardType { get; }
    }
}
