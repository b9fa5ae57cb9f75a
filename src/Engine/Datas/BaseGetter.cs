/*
 * Base wrapper around a LoadRequest. The constructor calls the virtual CreateRequest, which
 * subclasses override to build Request, and Key and Ver read back from that request.
 */
using System;
using UnityEngine;
using Engine.Loader;

namespace Engine.Datas
{
    public class BaseGetter
    {
        public BaseGetter(string key, int ver)
        {
            // This runs before any subclass constructor body, so an override cannot rely on values
            // that body assigns.
            CreateRequest(key, ver);
        }

        public LoadRequest Request
        {
            get;
            protected set;
        }
        public string Key
        {
            get { return Request.FileName; }
        }

        public virtual string ResKey
        {
            get { return Key; }
        }

        public int Ver
        {
            get { return Request.Ver; }
        }

        protected virtual void CreateRequest(string key, int ver)
        {
            DebugEx.LogError("[Error] the function CreateRequest must be override.");
        }

        public virtual object GetData()
        {
            DebugEx.LogError("[Error] the function GetData must be override.");
            return null;
        }

        public virtual System.Type GetDataType()
        {
            DebugEx.LogError("[Error] the function GetType must be override.");
            return typeof(object);
        }
    }
}
