using System.Collections.Generic;
using UnityEngine;

namespace Roulette
{
    /// <summary>
    /// 輪盤球路記錄: 每筆記錄是球依序經過的位置
    /// </summary>
    public class RouletteRecordData : ScriptableObject
    {
        public List<Record> datas = new List<Record>();

        public Record this[int index]
        {
            get { return datas[index]; }
        }

        [System.Serializable]
        public class Record
        {
            public List<Vector3> positions = new List<Vector3>();
        }
    }
}
