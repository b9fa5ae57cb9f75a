namespace Casino.Fish
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// 玩家攻擊範圍: 點一下發射一發, 按住連續發射, 自己的塔朝按下的位置; 金幣不夠一發時開取得金幣面板
    /// </summary>
    public class UserAtkArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        private TowerManager _manager { get; set; }

        private TowerObject _tower { get; set; }

        private bool _isPress { get; set; }

        private Vector3 _atkPos { get; set; }

        public void Init(TowerManager manager, TowerObject tower)
        {
            this._manager = manager;
            this._tower = tower;
        }

        public void Clear()
        {
            this.StopAtk();
            this._manager = null;
            this._tower = null;
        }

        public void StopAtk()
        {
            this._isPress = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (this._tower == null)
            {
                return;
            }

            this._atkPos = MainControl.NowCamera.ScreenToWorldPoint(eventData.position);
            this._isPress = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            this.StopAtk();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (this._tower == null)
            {
                return;
            }

            this._atkPos = MainControl.NowCamera.ScreenToWorldPoint(eventData.position);
            this.Atk();
        }

        private void Update()
        {
            if (this._isPress)
            {
                this.Atk();
            }
        }

        private void Atk()
        {
            // 演出中不能發射
            if (this._tower.ThisTowerData == null || !this._manager.CanClickChangeWeapon)
            {
                return;
            }

            // 金幣不夠一發
            double bet = FishController.CommonData.GetTotalBet(this._tower.ThisTowerData.BetLevel);
            if (this._tower.ThisTowerData.Money < bet)
            {
                this.StopAtk();
                GetCoinsPanel.ShowUI(MainControl.NowCanvas, (long)bet);
                return;
            }

            int angle = this._tower.Weapon.RotateFire3D(this._atkPos);
            this._tower.InputPosition(angle);
        }
    }
}
