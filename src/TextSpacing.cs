using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1f;

    public override void ModifyMesh(VertexHelper vh)
    {
        //do we need this component?
        if (!IsActive() || vh.currentVertCount == 0)
            return;

        //get text, if exists
        Text text = GetComponent<Text>();
        if (text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        //get all vertices
        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);

        //split the text rows to lines and create them
        //be carefull that the last character in a text doesn't 
        //always have line separator atached(a \n character)
        string[] lines = text.text.Split('\n');
        Line[] textLines = new Line[lines.Length];
        for (int i = 0; i < textLines.Length; i++)
        {
            if (i == 0)
            {
                // Every line except the last includes one extra character for its '\n', so the
                // vertex offsets stay aligned.
                textLines[i] = new Line(0, lines[i].Length + 1);
            }
            else if (i > 0 && i < textLines.Length - 1)
            {
                textLines[i] = new Line(textLines[i - 1].EndVertexIndex + 1, lines[i].Length + 1);
            }
            else
            {
                textLines[i] = new Line(textLines[i - 1].EndVertexIndex + 1, lines[i].Length);
            }
        }

        //affect each character of each line
        //if the character is not the first one in the line, we affect it
        //by a given amout based on the index of that character in the row
        //we also have to jump 6 places in the vertex strem(1 character has 6 vertices)
        for (int i = 0; i < textLines.Length; i++)
        {
            UIVertex uiVertex;
            // Starts at the second character, because the first character of each line stays where
            // it is.
            for (int x = textLines[i].StartVertexIndex + 6; x <= textLines[i].EndVertexIndex; x++)
            {
                if (x < 0)
                    continue;
                if (x >= verts.Count)
                    break;
                uiVertex = verts[x];
                // Each character is shifted by spacing times its index in the line. For example,
                // the third character (index 2) moves by 2 * _textSpacing.
                uiVertex.position += new Vector3(_textSpacing * ((x - textLines[i].StartVertexIndex) / 6), 0f, 0f);
                verts[x] = uiVertex;
                // The stream has 6 vertices per character, while the VertexHelper stores 4 per
                // quad. Stream vertices 0 to 2 map to quad vertices 0 to 2 and stream vertex 4
                // maps to quad vertex 3. Stream vertices 3 and 5 are duplicates.
                if (x % 6 <= 2)
                {
                    vh.SetUIVertex(uiVertex, x / 6 * 4 + x % 6);
                }
                if (x % 6 == 4)
                {
                    vh.SetUIVertex(uiVertex, (x / 6 * 4) + x % 6 - 1);
                }
            }
        }
    }
}
