/*
 * Widens or narrows the gaps between the characters of a sibling Text by shifting each glyph quad
 * along x. ModifyMesh reads the triangle vertex stream, ModifyVertices offsets it in place, and
 * the stream is written back. A character's shift grows with its position in its line. Lines come
 * from splitting the text on newlines, and the alignment moves each line back so it stays anchored
 * left, centered or right.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Letter Spacing", 14)]
    public class LetterSpacing : BaseMeshEffect
    {
        [SerializeField]
        private float m_spacing = 0;

        protected LetterSpacing()
        { }

        public float spacing
        {
            get { return m_spacing; }
            // Marking vertices dirty makes the graphic rebuild its mesh, which runs ModifyMesh
            // again with the new value. Assigning the current value does nothing.
            set
            {
                if (m_spacing == value) return;
                m_spacing = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;

            // The triangle stream has six vertices per quad, two triangles, which the index math
            // in ModifyVertices relies on.
            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);

            ModifyVertices(verts);

            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }

        public void ModifyVertices(List<UIVertex> verts)
        {
            if (!IsActive())
                return;

            Text text = GetComponent<Text>();
            if (text == null)
            {
                Debug.LogWarning("LetterSpacing: Missing Text component");
                return;
            }

            string[] lines = text.text.Split('\n');

            Vector3 pos;
            // Spacing is in hundredths of the font size. Example: spacing 10 and fontSize 20 give
            // 2 units per character.
            float letterOffset = spacing * text.fontSize / 100f;
            float alignmentFactor = 0;
            int glyphIdx = 0;

            switch (text.alignment)
            {
                case TextAnchor.LowerLeft:
                case TextAnchor.MiddleLeft:
                case TextAnchor.UpperLeft:
                    alignmentFactor = 0;
                    break;
                case TextAnchor.LowerCenter:
                case TextAnchor.MiddleCenter:
                case TextAnchor.UpperCenter:
                    alignmentFactor = 0.5f;
                    break;
                case TextAnchor.LowerRight:
                case TextAnchor.MiddleRight:
                case TextAnchor.UpperRight:
                    alignmentFactor = 1f;
                    break;
            }

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];

                // Example: a centered line of 5 characters with letterOffset 2 gives lineOffset 4,
                // so the characters move by -4, -2, 0, 2, 4. Right alignment moves the whole added
                // width to the left so the last character stays in place.
                float lineOffset = (line.Length - 1) * letterOffset * alignmentFactor;

                for (int c = 0; c < line.Length; c++)
                {
                    int index1 = glyphIdx * 6;
                    int index2 = glyphIdx * 6 + 1;
                    int index3 = glyphIdx * 6 + 2;
                    int index4 = glyphIdx * 6 + 3;
                    int index5 = glyphIdx * 6 + 4;
                    int index6 = glyphIdx * 6 + 5;

                    // Stops once the stream has no full quad left for this character, such as when
                    // fewer quads were generated than characters.
                    if (index6 > verts.Count - 1) return;

                    UIVertex v1 = verts[index1];
                    UIVertex v2 = verts[index2];
                    UIVertex v3 = verts[index3];
                    UIVertex v4 = verts[index4];
                    UIVertex v5 = verts[index5];
                    UIVertex v6 = verts[index6];

                    pos = Vector3.right * ((letterOffset * c) - lineOffset);
                    v1.position += pos;
                    v2.position += pos;
                    v3.position += pos;
                    v4.position += pos;
                    v5.position += pos;
                    v6.position += pos;

                    verts[index1] = v1;
                    verts[index2] = v2;
                    verts[index3] = v3;
                    verts[index4] = v4;
                    verts[index5] = v5;
                    verts[index6] = v6;

                    glyphIdx++;
                }
                // Skips one quad at each line break, for the newline character between lines.
                glyphIdx++;
            }
        }
    }
}
