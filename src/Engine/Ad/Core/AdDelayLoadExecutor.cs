/*
 * Unity component that, from Awake on, calls LoadAd on its adapter every INTERVALS seconds,
 * starting after one interval, for as long as the object lives.
 */
using UnityEngine;

namespace Engine.Ad.Core
{
    public class AdDelayLoadExecutor : MonoBehaviour
    {
        const int INTERVALS = 1;

        IAdAdapter _adapter;

        public void Init(IAdAdapter adapter)
        {
            _adapter = adapter;
        }

        public void Awake()
        {
            // InvokeRepeating looks up the method by its string name, so renaming
            // InnerDelayReloadAd silently stops the polling.
            InvokeRepeating("InnerDelayReloadAd", INTERVALS, INTERVALS);
        }

        void InnerDelayReloadAd()
        {
            if (_adapter != null)
            {
                _adapter.LoadAd();
            }
        }
    }
}
