// Stand-in for the HeavyDutyInspector editor plug-in: its inspector attributes, kept as plain attributes (no editor here).
// Color, style and alignment arguments are taken as object: ColorEnum is the game's own copy in src/, Style and Alignment stand beside it.
using System;

namespace HeavyDutyInspector
{
    public enum CommentType { None, Info, Warning, Error }

    /// <summary>An inspector note above a field.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class CommentAttribute : Attribute
    {
        public string comment;
        public CommentType messageType;
        public int order { get; set; }

        public CommentAttribute(string comment) : this(comment, CommentType.None) { }

        public CommentAttribute(string comment, CommentType messageType, int order = 0)
        {
            this.comment = comment;
            this.messageType = messageType;
            this.order = order;
        }
    }

    /// <summary>An inspector button that calls <c>buttonFunction</c> on the component.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ButtonAttribute : Attribute
    {
        public string buttonText, buttonFunction;
        public bool hideVariable;

        public ButtonAttribute(string buttonText, string buttonFunction, bool hideVariable = false)
        {
            this.buttonText = buttonText;
            this.buttonFunction = buttonFunction;
            this.hideVariable = hideVariable;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class BackgroundAttribute : Attribute
    {
        public object color;

        public BackgroundAttribute(object color) { this.color = color; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ComplexHeaderAttribute : Attribute
    {
        public string text;
        public object style, textAlignment, textColor, backgroundColor;

        public ComplexHeaderAttribute(string text, object style, object textAlignment, object textColor, object backgroundColor)
        {
            this.text = text;
            this.style = style;
            this.textAlignment = textAlignment;
            this.textColor = textColor;
            this.backgroundColor = backgroundColor;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ComponentSelectionAttribute : Attribute { }

    /// <summary>Hides the field in the inspector unless the member <c>conditionMemberName</c> has one of <c>values</c>.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HideConditionalAttribute : Attribute
    {
        public string conditionMemberName;
        public object[] values;

        public HideConditionalAttribute(string conditionMemberName, params object[] values)
        {
            this.conditionMemberName = conditionMemberName;
            this.values = values;
        }
    }

    /// <summary>A list shown as a reorderable list in the inspector (whether items can be added / removed there).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableListAttribute : Attribute
    {
        public bool canAdd;
        public bool canRemove;

        public ReorderableListAttribute(bool canAdd = true, bool canRemove = true)
        {
            this.canAdd = canAdd;
            this.canRemove = canRemove;
        }
    }

    /// <summary>The placeholder field type that inspector buttons are put on.</summary>
    public class Void { }
}
