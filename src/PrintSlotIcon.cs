/*
 * Debug helper that logs layout data when the component starts. For each Language value it
 * collects the position and size of every child of Objs whose name contains that language's name,
 * one bracketed line per child. An Objs entry with no children adds a blank line for every
 * language. Each language's text is logged after its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class PrintSlotIcon : MonoBehaviour
{
    public GameObject[] Objs;
    /// <summary>
    /// One accumulated text block per Language value, filled in Start.
    /// </summary>
    private Dictionary<Language, string> _strs = new Dictionary<Language, string>();

    void Start()
    {
        DebugEx.LogWarning(name);
        // Every language is seeded with an empty string so the appends below can use the indexer.
        foreach (Language e in Enum.GetValues(typeof(Language)))
        {
            _strs.Add(e, string.Empty);
        }
        for (int i = 0; i < Objs.Length; i++)
        {
            if (Objs[i].transform.childCount > 0)
            {
                foreach (Transform child in Objs[i].transform)
                {
                    foreach (Language e in Enum.GetValues(typeof(Language)))
                    {
                        // Matching is by substring, so a child whose name contains several
                        // language names is recorded under each of them.
                        if (child.name.Contains(e.ToString()))
                        {
                            var vector3 = child.localPosition;
                            var sizeDelta = child.GetComponent<RectTransform>().sizeDelta;
                            // The int casts truncate toward zero. A child at (12.7, -40.2) with
                            // size (150, 150) gives "[12, -40, 150, 150]".
                            _strs[e] += string.Format("[{0}, {1}, {2}, {3}]\n", (int)vector3.x, (int)vector3.y, (int)sizeDelta.x, (int)sizeDelta.y);
                        }
                    }
                }
            }
            else
            {
                foreach (Language e in Enum.GetValues(typeof(Language)))
                {
                    _strs[e] += "\n";
                }
            }
        }
        foreach (Language e in Enum.GetValues(typeof(Language)))
        {
            DebugEx.LogWarning(e);
            DebugEx.Log(_strs[e]);
        }
    }
}
