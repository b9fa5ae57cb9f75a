/*
 * Widens letter spacing on a UI Text by shifting glyph vertices along x after layout. Line maps
 * each text line to its range in the six-vertex-per-character triangle stream. TextSpacing walks
 * those ranges and moves every character after a line's first one to the right by its index times
 * _textSpacing.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class Line
{
	private int _startVertexIndex;
	private int _endVertexIndex;
    private int _vertexCount;

    public Line(int startVertexIndex, int length)
	{
		_startVertexIndex = startVertexIndex;
		// Each character adds one quad, which is six stream vertices, e.g. start 12 with length 3
		// covers 12 to 29.
		_endVertexIndex = (length * 6 - 1) + startVertexIndex;
        _vertexCount = length * 6;
	}

	public int StartVertexIndex
	{ 
		get { return _startVertexIndex; }
	}

	public int EndVertexIndex
	{ 
		get { return _endVertexIndex; } 
	}

    public int VertexCount
    {
        get { return _vertexCount; }
    }
}
public class TextSpacing : BaseMeshEffect
{
	public float _textSpacing = 0;

	public override void ModifyMesh(VertexHelper vh)
	{
		if (!this.IsActive() || vh.currentVertCount == 0)
		{
			return;
		}
		Text text = base.GetComponent<Text>();
		if (text == null)
		{
			Debug.LogError("Missing Text component");
			return;
		}
		List<UIVertex> list = new List<UIVertex>();
		vh.GetUIVertexStream(list);

        int count = vh.currentIndexCount;

        string[] strs = text.text.Split('\n');
		Line[] lines = new Line[strs.Length];

		for (int i = 0; i < lines.Length; i++)
		{
			if (i == 0)
			{
				// Every line but the last counts one extra character for its newline, so the next
				// line starts after that character's quad.
				lines[i] = new Line(0, strs[i].Length + 1);
			}
			else if (i > 0 && i < lines.Length - 1)
			{
				lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, strs[i].Length + 1);
			}
			else
			{
				lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, strs[i].Length);
			}
		}

		for (int i = 0; i < lines.Length; i++)
		{
			for (int j = lines[i].StartVertexIndex + 6; j <= lines[i].EndVertexIndex; j++)
			{
                if (j < 0 || j >= list.Count)
                    continue;
                UIVertex v = list[j];
                
                // The offset is the character's index within the line. For example, j - start = 14
                // is character 2 and moves by 2 * _textSpacing, while character 0 is skipped
                // because the loop starts at start + 6.
                v.position += new Vector3(_textSpacing * (int)((j - lines[i].StartVertexIndex) / 6), 0, 0);

                list[j] = v;
                
                // The stream lists each quad as triangles 0,1,2 and 2,3,0. Stream positions 0 to 2
                // write vertices 0 to 2 and position 4 writes vertex 3, e.g. j = 10 updates vertex
                // 7. Positions 3 and 5 repeat vertices already written.
                if (j % 6 <= 2)
                {
                    vh.SetUIVertex(v, ((j / 6) * 4) + (j % 6));
                }
                if (j % 6 == 4)
                {
                    vh.SetUIVertex(v, ((j / 6) * 4) + (j % 6 - 1));
                }
            }
		}
	}
}
