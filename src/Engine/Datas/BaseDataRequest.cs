/*
 * Base for data requests. It holds the key, the version and a dictionary of results keyed by
 * resource path; subclasses say how a finished LoadRequest becomes data and where it is downloaded
 * from. DatasManager reads ResPath, Ver and IsAsyncRes to look in storage or Resources, and writes
 * found data through the indexer. It then compares Count with the number of results it expects to
 * decide whether more must be fetched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Loader;

namespace Engine.Datas
{
    public abstract class BaseDataRequest
    {
        protected string _key;
        protected int _ver;
        protected IDictionary<string, object> _datas;

        public BaseDataRequest(string key, int ver)
        {
            _datas = new Dictionary<string, object>();
            _key = key;
            _ver = ver;
            this.IsAsyncRes = false;
            // By default Resources loading is synchronous and storage is WeakSave, the kind
            // DatasManager.ClearWeak drops.
            this.StorageType = StorageType.WeakSave;
        }

        public virtual string ResPath
        {
            get { return _key.ExRemoveExtension(); }
        }

        public virtual string DownloadPath
        {
            get { return _key; }
        }

        public virtual int Ver
        {
            get { return _ver; }
        }

        public virtual bool IsCheckLocal
        {
            get { return true; }
        }

        public bool IsAsyncRes { get; set; }

        public StorageType StorageType { get; set;  }

        /// <summary>
        /// For a repeated key the first value stays and an error is only logged, unlike the indexer
        /// setter, which overwrites.
        /// </summary>
        public void AddData(string key, object data)
        {
            if (_datas.ContainsKey(key))
            {
                DebugEx.LogError("Err!! DataResultBuf key [" + key + "] already exist.");
            }
            else
            {
                _datas.Add(key, data);
            }
        }

        public object MainData
        {
            get { return this[this.ResPath]; }
        }

        public object this[string key]
        {
            get
            {
                // A missing key yields null rather than throwing.
                if (_datas.ContainsKey(key))
                {
                    return _datas[key];
                }
                return null;
            }
            set
            {
                if (_datas.ContainsKey(key))
                {
                    _datas[key] = value;
                }
                else
                {
                    _datas.Add(key, value);
                }
            }
        }

        public int Count
        {
            get { return _datas.Count; }
        }


        /// <summary>
        /// Subclasses must override this and GetDataType; the base versions throw
        /// NotSupportedException.
        /// </summary>
        public virtual object GetData(LoadRequest request)
        {
            throw new NotSupportedException("[Error] the function GetData must be override.");
        }

        public virtual System.Type GetDataType()
        {
            throw new NotSupportedException("[Error] the function GetType must be override.");
        }
    }
}
