/*
 * Extends ButtonEx so that every Graphic and Shadow under Groups follows the button's selection
 * state. After the base transition runs, the disabled state gives Text graphics one material and
 * other graphics another, both built in Awake from the shaders of the inspector-assigned
 * materials, and it turns shadows off. The normal, highlighted and pressed states clear those
 * materials and turn shadows back on.
 */
using HeavyDutyInspector;
using UnityEngine.UI;
using UnityEngine;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Cyrevio/ButtonEx2", 30)]
    public class ButtonEx2 : ButtonEx
    {
        [HideInInspector]
        public bool isNormal;
        [HideInInspector]
        public bool isHighlight;
        [HideInInspector]
        public bool isPresse;
        [HideInInspector]
        public bool isDisable;

        [Comment("按鈕子集合")]
        public GameObject Groups;

        [Background(ColorEnum.Gray)]
        [Comment("動畫控制器")]
        public AnimationControl Control;

        /// <summary>
        /// Holds the disabled-look materials; BindShader must run before Disable is used, which
        /// Awake ensures.
        /// </summary>
        [System.Serializable]
        public class AnimationControl
        {
            public Material ImageDisableMaterial;
            public Material TextDisableMaterial;


            public Material NewImageDisableMaterial { get; private set; }
            public Material NewTextDisableMaterial { get; private set; }

            public void BindShader()
            {
                if (ImageDisableMaterial != null)
                {
                    // Builds a fresh material from the shader alone, looked up by name, so the
                    // assigned material's property values are not carried over and the shader must
                    // be findable with Shader.Find at runtime. If a source material is unset, its
                    // property stays null, and Disable then sets null, which gives the graphic its
                    // default material.
                    NewImageDisableMaterial = new Material(Shader.Find(ImageDisableMaterial.shader.name));
                }

                if (TextDisableMaterial != null)
                {
                    NewTextDisableMaterial = new Material(Shader.Find(TextDisableMaterial.shader.name));
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Control.BindShader();
        }

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            // The base runs first so the regular Button transition, whether tint, sprite swap or
            // animation, still happens before the child materials change.
            base.DoStateTransition(state, instant);

            switch (state)
            {
                case SelectionState.Normal:
                    Normal();
                    break;
                // Highlighted reuses the normal look.
                case SelectionState.Highlighted:
                    Normal();
                    break;
                case SelectionState.Pressed:
                    Presse();
                    break;
                case SelectionState.Disabled:
                    Disable();
                    break;
            }
        }

        protected virtual void Normal()
        {
            if (Groups == null)
            {
                return;
            }



            // GetComponentsInChildren includes Groups itself but skips inactive children, so
            // objects activated later keep whatever material they had until the next transition.
            Graphic[] graphics = Groups.GetComponentsInChildren<Graphic>();
            foreach (var item in graphics)
            {
                if (item is Text)
                {
                    var tItem = item as Text;
                    // Null restores the Graphic's default material.
                    tItem.material = null;
                }
                else
                {
                    item.material = null;
                }
            }

            // Outline derives from Shadow, so outlines are switched along with drop shadows.
            Shadow[] shadows = Groups.GetComponentsInChildren<Shadow>();
            foreach (var item in shadows)
            {
                item.enabled = true;
            }

        }
        protected virtual void Highlight()
        {
            if (Groups == null)
            {
                return;
            }

            Graphic[] graphics = Groups.GetComponentsInChildren<Graphic>();
            foreach (var item in graphics)
            {
                if (item is Text)
                {
                    var tItem = item as Text;
                    tItem.material = null;
                }
                else
                {
                    item.material = null;
                }
            }
            Shadow[] shadows = Groups.GetComponentsInChildren<Shadow>();
            foreach (var item in shadows)
            {
                item.enabled = true;
            }

        }
        protected virtual void Presse()
        {
            if (Groups == null)
            {
                return;
            }

            Graphic[] graphics = Groups.GetComponentsInChildren<Graphic>();
            foreach (var item in graphics)
            {
                if (item is Text)
                {
                    var tItem = item as Text;
                    tItem.material = null;
                }
                else
                {
                    item.material = null;
                }
            }
            Shadow[] shadows = Groups.GetComponentsInChildren<Shadow>();
            foreach (var item in shadows)
            {
                item.enabled = true;
            }
        }
        protected virtual void Disable()
        {
            if (Groups == null)
            {
                return;
            }

            Graphic[] graphics = Groups.GetComponentsInChildren<Graphic>();
            foreach (var item in graphics)
            {
                if (item is Text)
                {
                    var tItem = item as Text;
                    // All Text graphics of this button share one material instance, so changing
                    // its properties affects all of them.
                    tItem.material = Control.NewTextDisableMaterial;
                }
                else
                {
                    item.material = Control.NewImageDisableMaterial;
                }
            }

            Shadow[] shadows = Groups.GetComponentsInChildren<Shadow>();
            foreach (var item in shadows)
            {
                // Shadows stay hidden while disabled until Normal or Presse re-enables them.
                item.enabled = false;
            }
        }
    }
}
