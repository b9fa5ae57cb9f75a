using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Message
{
    /// <summary>
    /// 訊息管理：訊息依序排隊，一次只顯示一則
    /// </summary>
    public static class MessageManager
    {
        /// <summary>
        /// 場景中UI根物件的Tag (沒有初始化訊息層級時使用)
        /// </summary>
        private const string UI_ROOT_TAG = "MainCanvas";

        private static readonly Queue<MessageData> _queue = new Queue<MessageData>();

        private static GameObject _layer;

        private static bool _isRunning;

        /// <summary>
        /// 目前顯示中的訊息
        /// </summary>
        public static MessageData Current { get; private set; }

        /// <summary>
        /// 等待顯示的訊息數量
        /// </summary>
        public static int Count
        {
            get { return _queue.Count; }
        }

        /// <summary>
        /// 初始化 (訊息顯示的層級)
        /// </summary>
        public static void Initialize(GameObject layer)
        {
            _layer = layer;
        }

        /// <summary>
        /// 加入訊息
        /// </summary>
        public static void AddMessage(MessageData data)
        {
            if (data == null)
            {
                return;
            }

            data.IsDone = false;
            _queue.Enqueue(data);

            if (!_isRunning)
            {
                _isRunning = true;
                CoroutineV2.Single(Run()).Start();
            }
        }

        /// <summary>
        /// 加入訊息，並可等待到訊息關閉 (yield return)
        /// </summary>
        public static IEnumerator AddMessageAsync(MessageData data)
        {
            AddMessage(data);
            return WaitDone(data);
        }

        /// <summary>
        /// 清除排隊中的訊息
        /// </summary>
        public static void Clear()
        {
            while (_queue.Count > 0)
            {
                _queue.Dequeue().IsDone = true;
            }
        }

        private static IEnumerator WaitDone(MessageData data)
        {
            while (data != null && !data.IsDone)
            {
                yield return null;
            }
        }

        private static IEnumerator Run()
        {
            while (_queue.Count > 0)
            {
                var data = _queue.Dequeue();
                Current = data;

                GameObject parent = GetLayer();
                if (parent != null)
                {
                    yield return CoroutineV2.Single(data.Show(parent)).Start();
                }
                else
                {
                    DebugEx.LogError("MessageManager: 沒有可顯示訊息的層級");
                }

                data.IsDone = true;
                Current = null;
            }

            _isRunning = false;
        }

        private static GameObject GetLayer()
        {
            if (_layer != null)
            {
                return _layer;
            }

            return GameObject.FindGameObjectWithTag(UI_ROOT_TAG);
        }
    }
}
