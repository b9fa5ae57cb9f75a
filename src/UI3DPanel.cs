/*
 * A UIPanel subclass whose Canvas and GraphicRaycaster live in serialized arrays; its check throws
 * unless each array has at least one entry.
 */
using UnityEngine;
using HeavyDutyInspector;
using UnityEngine.UI;
using System;

public abstract class UI3DPanel : UIPanel
{
    [SerializeField()]
    [Comment("Canvas", CommentType.Info)]
    private Canvas[] _canvas;

    [SerializeField()]
    [Comment("GraphicRaycaster", CommentType.Info)]
    private GraphicRaycaster[] _graphicRaycaster;

    protected override void CheckCanvas()
    {
        // Replaces the base check, which looks for both components on the panel's own GameObject.
        if (_canvas.Length == 0)
        {
            throw new NotSupportedException("UI3DPanel必須掛有<Canvas>");
        }

        if (_graphicRaycaster.Length == 0)
        {
            throw new NotSupportedException("UI3DPanel必須掛有<GraphicRaycaster>");
        }
    }
}
