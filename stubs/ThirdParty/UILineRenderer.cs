// Stand-in for the Unity UI Extensions library's UILineRenderer: keeps a polyline's points, one quad per segment.
// Own code, with the members that the program uses.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/Primitives/UILineRenderer")]
    [RequireComponent(typeof(RectTransform))]
    public class UILineRenderer : MaskableGraphic
    {
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] private Vector2[] m_points = new Vector2[0];
        [SerializeField] private float lineThickness = 2f;

        // Setting null keeps no points (nothing is drawn).
        public Vector2[] Points
        {
            get => m_points;
            set
            {
                if (ReferenceEquals(m_points, value)) return;
                m_points = value;
                SetAllDirty();
            }
        }

        // The points in the rect's local space: measured from its lower-left corner.
        public List<Vector2> LocalPoints()
        {
            var list = new List<Vector2>();
            if (m_points == null) return list;
            var r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 1, 1);
            foreach (var p in m_points)
                list.Add(new Vector2(r.xMin + p.x, r.yMin + p.y));
            return list;
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var pts = LocalPoints();
            Color32 c = color;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                Vector2 a = pts[i], b = pts[i + 1];
                var dir = b - a;
                if (dir.sqrMagnitude < 1e-12f) continue;
                dir.Normalize();
                var n = new Vector2(-dir.y, dir.x) * (lineThickness * 0.5f);
                int start = vh.currentVertCount;
                vh.AddVert(a - n, c, new Vector2(m_UVRect.xMin, m_UVRect.yMin));
                vh.AddVert(a + n, c, new Vector2(m_UVRect.xMin, m_UVRect.yMax));
                vh.AddVert(b + n, c, new Vector2(m_UVRect.xMax, m_UVRect.yMax));
                vh.AddVert(b - n, c, new Vector2(m_UVRect.xMax, m_UVRect.yMin));
                vh.AddTriangle(start, start + 1, start + 2);
                vh.AddTriangle(start + 2, start + 3, start);
            }
        }
    }
}
