// Part of the headless stand-in for the Unity engine: UnityEngine.UI canvas rebuild queue (ICanvasElement, CanvasUpdate, CanvasUpdateRegistry).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    /// <summary>
    /// Elements queued for a layout or graphic rebuild; PerformUpdate runs them in Unity's order.
    /// It runs whenever Canvas.ForceUpdateCanvases is called and once a frame before rendering (Canvas.willRenderCanvases).
    /// </summary>
    public class CanvasUpdateRegistry
    {
        static CanvasUpdateRegistry s_Instance;
        public static CanvasUpdateRegistry instance => s_Instance ?? (s_Instance = new CanvasUpdateRegistry());

        readonly Queue m_Layout = new Queue();
        readonly Queue m_Graphic = new Queue();
        bool m_PerformingLayout, m_PerformingGraphic;

        protected CanvasUpdateRegistry() { Canvas.willRenderCanvases += PerformUpdate; }

        public static void RegisterCanvasElementForLayoutRebuild(ICanvasElement element) => TryRegisterCanvasElementForLayoutRebuild(element);
        public static bool TryRegisterCanvasElementForLayoutRebuild(ICanvasElement element) => instance.Register(instance.m_Layout, element, instance.m_PerformingLayout);
        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element) => TryRegisterCanvasElementForGraphicRebuild(element);
        public static bool TryRegisterCanvasElementForGraphicRebuild(ICanvasElement element) => instance.Register(instance.m_Graphic, element, instance.m_PerformingGraphic);

        // Insertion-ordered set of elements waiting for a rebuild.
        sealed class Queue
        {
            public readonly List<ICanvasElement> Items = new List<ICanvasElement>();
            readonly HashSet<ICanvasElement> m_Set = new HashSet<ICanvasElement>();
            public void Add(ICanvasElement e) { if (m_Set.Add(e)) Items.Add(e); }
            public void Remove(ICanvasElement e) { if (m_Set.Remove(e)) Items.Remove(e); }
            public List<ICanvasElement> TakeAll() { var all = new List<ICanvasElement>(Items); Items.Clear(); m_Set.Clear(); return all; }
        }

        bool Register(Queue queue, ICanvasElement element, bool busy)
        {
            if (element == null || busy) return false;
            queue.Add(element);
            return true;
        }

        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            if (s_Instance == null || element == null) return;
            if (!s_Instance.m_PerformingLayout) s_Instance.m_Layout.Remove(element);
            if (!s_Instance.m_PerformingGraphic) s_Instance.m_Graphic.Remove(element);
        }

        public static bool IsRebuildingLayout() => s_Instance != null && s_Instance.m_PerformingLayout;
        public static bool IsRebuildingGraphics() => s_Instance != null && s_Instance.m_PerformingGraphic;

        static bool Alive(ICanvasElement e)
        {
            if (e == null) return false;
            if (e is Object o && o == null) return false;
            try { return !e.IsDestroyed() && e.transform != null; } catch { return false; }
        }

        static int Depth(ICanvasElement e)
        {
            int d = 0;
            for (var t = e.transform; t != null; t = t.parent) d++;
            return d;
        }

        void Run(Queue queue, CanvasUpdate from, CanvasUpdate to, bool layout)
        {
            var items = queue.TakeAll().FindAll(Alive);
            // Layout goes parents first; graphics need no order.
            if (layout) items.Sort((a, b) => Depth(a).CompareTo(Depth(b)));
            for (var phase = from; phase <= to; phase++)
                foreach (var e in items)
                {
                    try { e.Rebuild(phase); }
                    catch (Exception ex) { Debug.LogException(ex); }
                }
            foreach (var e in items)
            {
                try { if (layout) e.LayoutComplete(); else e.GraphicUpdateComplete(); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        void PerformUpdate()
        {
            if (m_PerformingLayout || m_PerformingGraphic) return;
            m_PerformingLayout = true;
            try { Run(m_Layout, CanvasUpdate.Prelayout, CanvasUpdate.PostLayout, true); }
            finally { m_PerformingLayout = false; }
            m_PerformingGraphic = true;
            try { Run(m_Graphic, CanvasUpdate.PreRender, CanvasUpdate.LatePreRender, false); }
            finally { m_PerformingGraphic = false; }
        }

        /// <summary>Runs pending layout and graphic rebuilds now (what Canvas.ForceUpdateCanvases does in Unity).</summary>
        public static void PerformUpdateNow() => instance.PerformUpdate();
    }
}
