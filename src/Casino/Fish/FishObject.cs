namespace Casino.Fish
{
    using System.Collections.Generic;
    using Common.Settings;
    using DG.Tweening;
    using UnityEngine;

    /// <summary>
    /// 一條魚: 外觀依魚表, 沿路徑表的路徑游, 游完或被打死後移除
    /// </summary>
    public class FishObject : MonoBehaviour
    {
        /// <summary>
        /// 死亡後多久移除
        /// </summary>
        private const float DeadTime = 1f;

        public FishData FishData { get; private set; }

        public bool IsAlive { get; private set; }

        private Tween _tweenPath { get; set; }

        public void SetData(FishData data)
        {
            this.FishData = data;
            this.IsAlive = true;

            // 外觀
            var fishDefine = CSSettingsV3.Fish001.Fish[data.Id];
            GameObject body = this.gameObject.ExAddChild(FishController.GetSource(FishSourceType.FISH, fishDefine.BodyId));
            if (fishDefine.BodyScale > 1)
            {
                body.transform.localScale = new Vector3(fishDefine.BodyScale, fishDefine.BodyScale, fishDefine.BodyScale);
            }

            // 路徑: 第一點是起點
            Json points = CSSettingsV3.Fish001.Path[data.PathId].PathPoins;
            List<Vector3> path = new List<Vector3>();
            for (int i = 1; i < points.Count; i++)
            {
                path.Add(new Vector3((float)points[i][0], (float)points[i][1], 0));
            }

            this.transform.localPosition = new Vector3((float)points[0][0], (float)points[0][1], 0);
            this._tweenPath = this.transform.DOPath(path.ToArray(), CSSettingsV3.Fish001.Fixed[1005].BValue, PathType.CatmullRom, PathMode.TopDown2D, 20)
                .SetLookAt(0.01f)
                .SetEase(Ease.Linear)
                .OnComplete(this.OnPathEnd);
        }

        /// <summary>
        /// 被打死
        /// </summary>
        public void Dead()
        {
            this.IsAlive = false;
            this._tweenPath.Kill();
            Destroy(this.gameObject, DeadTime);
        }

        /// <summary>
        /// 游出畫面
        /// </summary>
        private void OnPathEnd()
        {
            this.IsAlive = false;
            FishController.Instance.RemoveFish(this.FishData.SID);
            Destroy(this.gameObject);
        }

        private void OnDestroy()
        {
            if (this._tweenPath != null)
            {
                this._tweenPath.Kill();
            }
        }
    }
}
