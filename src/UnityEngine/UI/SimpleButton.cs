/*
 * Gives a ButtonEx its own pressed and disabled look in place of Unity's transition. Awake turns
 * the built-in transition off, and ReBind caches the Graphic, Text and Shadow components under a
 * required child named Groups. DoStateTransition then maps each selection state to Normal, Presse
 * or Disable, which swap materials, toggle shadows and scale the Groups transform. Normal and
 * pressed clear materials and enable shadows, and pressed also scales up by PresseScale. Disabled
 * applies the Settings materials, hides shadows and resets the scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using HeavyDutyInspector;

namespace UnityEngine.UI
{
    [UnityEngine.AddComponentMenu("UI/Cyrevio/SimpleButton", 30)]
    public class SimpleButton : ButtonEx
    {
        [Background(ColorEnum.Gray)]
        [Comment("設定",CommentType.Info)]
        public Settings Setting;
        [Comment("按鈕縮放大小",CommentType.Info)]
        public float PresseScale = 1.1f;
        
        
        private System.Collections.Generic.List<Graphic>    _graphics = new System.Collections.Generic.List<Graphic>();
        private System.Collections.Generic.List<Text>       _texts = new System.Collections.Generic.List<Text>();
        private System.Collections.Generic.List<Shadow>     _shadows = new System.Collections.Generic.List<Shadow>();
        
        /// <summary>
        /// Cached Groups child; the state methods do nothing while it is null.
        /// </summary>
        private Transform _groups;

        protected override void Awake()
        {
            base.Awake();
            this.transition = Transition.None;
            ReBind();

        }
        public void ReBind()
        {
            // Find with a plain name searches only direct children, so Groups must sit directly
            // under the button or an exception is thrown.
            _groups = this.transform.Find("Groups");
            if (_groups == null)
            {
                throw new System.NotSupportedException("Button : " + this.name + " Not Find Groups");
            }

            // The lists are cleared first, so calling ReBind again after changing children does
            // not duplicate entries.
            _graphics.Clear();
            _texts.Clear();
            _shadows.Clear();
            // By default this includes Groups itself and only active objects. Text goes to its own
            // list and every other Graphic goes to _graphics.
            var graphics = _groups.GetComponentsInChildren<Graphic>();
            foreach(var n in graphics)
            {
                if(n is Text)
                {
                    _texts.Add(n as Text);
                }
                else
                {
                    _graphics.Add(n as Graphic);
                }
            }

            var shadows = _groups.GetComponentsInChildren<Shadow>();
            foreach(var n in shadows)
            {
                _shadows.Add(n as Shadow);
            }

        }


        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            base.DoStateTransition(state, instant);
            // Highlighted looks the same as Normal; states not listed here leave the current look
            // unchanged.
            switch (state)
            {
                case SelectionState.Normal:
                case SelectionState.Highlighted:
                    {
                        Normal();
                        break;
                    }
                    
                case SelectionState.Pressed:
                    {
                        Presse();
                        break;
                    }
                case SelectionState.Disabled:
                    {
                        Disable();
                        break;
                    }
            }
        }

        

        protected virtual void Normal()
        {
            if (_groups == null)
            {
                return;
            }

            // Assigning null restores each Graphic's default material, undoing the disabled
            // materials.
            _graphics.ForEach(x => { x.material = null; });
            _texts.ForEach(x => { x.material = null; });
            _shadows.ForEach(x => { x.enabled = true;});
            _groups.localScale = Vector3.one;
        }

        protected virtual void Highlight()
        {
            
        }
        protected virtual void Presse()
        {
            if (_groups == null)
            {
                return;
            }
            _graphics.ForEach(x => { x.material = null; });
            _texts.ForEach(x => { x.material = null; });
            _shadows.ForEach(x => { x.enabled = true; });
            // z stays 1, so only the x and y size grows, e.g. PresseScale 1.1 makes the group 10%
            // larger.
            _groups.localScale = new Vector3(PresseScale,PresseScale , 1);
        }
        protected virtual void Disable()
        {


            if (_groups == null)
            {
                return;
            }
            // Graphics and texts get separate disabled materials from Setting, and shadows are
            // hidden.
            _graphics.ForEach(x => { x.material = Setting.GetImageDisableMaterial; });
            _texts.ForEach(x => { x.material = Setting.GetTextDisableMaterial; });
            _shadows.ForEach(x => { x.enabled = false; });
            _groups.localScale = Vector3.one;
        }


        [System.Serializable]
        public class Settings
        {
            public Material ImageDisableMaterial;
            public Material TextDisableMaterial;
            public Material GetImageDisableMaterial
            {
                get
                {
                    return ImageDisableMaterial;
                }
            }
            public Material GetTextDisableMaterial
            {
                get
                {
                    return TextDisableMaterial;
                }
            }
        }
    }
}
