// Stand-in for the Unity engine: UI graphics (Graphic, MaskableGraphic, Image, RawImage, raycaster).
// Also the mesh modifier interface. Meshes are built on demand (BuildMesh); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        protected Graphic() { }

        public static Material defaultGraphicMaterial => s_DefaultUI ??= new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };

        public virtual Color color
        {
            get => m_Color;
            set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); }
        }

        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        protected bool useLegacyMeshGeneration { get; set; }
        public RectTransform rectTransform => transform as RectTransform;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        public virtual Material defaultMaterial => defaultGraphicMaterial;

        public virtual Material material
        {
            get => m_Material != null ? m_Material : defaultMaterial;
            set { if (m_Material == value) return; m_Material = value; SetMaterialDirty(); }
        }

        // ---- dirtiness: nothing is cached, meshes are built on demand ---------------------------

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where it marks the graphic's RectTransform for
        /// a layout rebuild so its layout is recalculated.
        /// </summary>
        public virtual void SetLayoutDirty() { }

        /// <summary>
        /// Empty in this stub, unlike Unity, which queues the graphic for a geometry rebuild on the
        /// next canvas update; here a mesh exists only when BuildMesh is called.
        /// </summary>
        public virtual void SetVerticesDirty() { }

        /// <summary>
        /// Empty in this stub, unlike Unity, which queues a material update on the canvas renderer
        /// for the next canvas update.
        /// </summary>
        public virtual void SetMaterialDirty() { }

        // Builds the graphic's mesh as the canvas would: OnPopulateMesh, then every IMeshModifier on the object.
        public void BuildMesh(VertexHelper vh)
        {
            var rt = rectTransform;
            if (rt != null && rt.rect.width >= 0 && rt.rect.height >= 0) OnPopulateMesh(vh);
            else vh.Clear();
            foreach (var m in GetComponents<IMeshModifier>()) m.ModifyMesh(vh);
        }

        // Builds the mesh and returns it as a triangle stream (three vertices per triangle).
        public List<UIVertex> BuildMesh()
        {
            var stream = new List<UIVertex>();
            using (var vh = new VertexHelper())
            {
                BuildMesh(vh);
                vh.GetUIVertexStream(stream);
            }
            return stream;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            AddQuad(vh, GetPixelAdjustedRect(), new Rect(0f, 0f, 1f, 1f));
        }

        // One quad over the rect in the graphic's colour, its corners mapped to the uv rect's.
        protected void AddQuad(VertexHelper vh, Rect r, Rect uv)
        {
            Color32 c = color;
            int i = vh.currentVertCount;
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(uv.xMin, uv.yMin));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(uv.xMin, uv.yMax));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(uv.xMax, uv.yMax));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(uv.xMax, uv.yMin));
            vh.AddTriangle(i, i + 1, i + 2);
            vh.AddTriangle(i + 2, i + 3, i);
        }

        // ---- life cycle -----------------------------------------------------------------------

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            if (GetComponent<CanvasRenderer>() != null) canvasRenderer.Clear();
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange() => SetVerticesDirty();
        protected override void OnDidApplyAnimationProperties() => SetAllDirty();

        // ---- misc -----------------------------------------------------------------------------

        public Rect GetPixelAdjustedRect() => rectTransform != null ? rectTransform.rect : Rect.zero;

        // Cross-fades apply their target at once: the renderer's colour (read by canvasRenderer.GetColor/GetAlpha).
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
            => CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);

        /// <summary>
        /// The duration and ignoreTimeScale arguments are ignored here, unlike Unity, which tweens
        /// the renderer colour over the duration unless it is zero.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha) return;
            var cr = canvasRenderer;
            var cur = cr.GetColor();
            cur.a = cr.GetAlpha();
            var c = new Color(useRGB ? targetColor.r : cur.r, useRGB ? targetColor.g : cur.g, useRGB ? targetColor.b : cur.b, useAlpha ? targetColor.a : cur.a);
            cr.SetColor(c);
            cr.SetAlpha(c.a);
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
            => CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
    }

    public abstract class MaskableGraphic : Graphic { }

    // ---- Image -------------------------------------------------------------------------------

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [Range(0, 1)] [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;

        protected Image() { useLegacyMeshGeneration = false; }

        public Sprite sprite
        {
            get => m_Sprite;
            set { if (ReferenceEquals(m_Sprite, value)) return; m_Sprite = value; SetAllDirty(); }
        }

        public Type type { get => m_Type; set { if (m_Type == value) return; m_Type = value; SetVerticesDirty(); } }

        public float fillAmount
        {
            get => m_FillAmount;
            set { var v = Mathf.Clamp01(value); if (m_FillAmount == v) return; m_FillAmount = v; SetVerticesDirty(); }
        }

        public bool fillClockwise { get => m_FillClockwise; set { if (m_FillClockwise == value) return; m_FillClockwise = value; SetVerticesDirty(); } }
        public int fillOrigin { get => m_FillOrigin; set { if (m_FillOrigin == value) return; m_FillOrigin = value; SetVerticesDirty(); } }

        /// <summary>
        /// The sprite plays no part in the mesh here: UVs are always 0 to 1, and Sliced and Tiled
        /// draw as one Simple quad. Unity instead uses the sprite's UVs and builds nine-slice or
        /// tiled geometry, and it cuts radial fills into wedges.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            vh.Clear();
            if (m_Type == Type.Filled)
            {
                if (m_FillAmount <= 0f) return;
                // Linear fills shrink the quad from the origin; radial fills are kept as the whole quad.
                if (m_FillMethod == FillMethod.Horizontal)
                {
                    float w = r.width * m_FillAmount;
                    if (m_FillOrigin == (int)OriginHorizontal.Right) r.x = r.xMax - w;
                    r.width = w;
                }
                else if (m_FillMethod == FillMethod.Vertical)
                {
                    float h = r.height * m_FillAmount;
                    if (m_FillOrigin == (int)OriginVertical.Top) r.y = r.yMax - h;
                    r.height = h;
                }
            }
            AddQuad(vh, r, new Rect(0f, 0f, 1f, 1f));
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        protected RawImage() { useLegacyMeshGeneration = false; }

        public Texture texture
        {
            get => m_Texture;
            set { if (ReferenceEquals(m_Texture, value)) return; m_Texture = value; SetVerticesDirty(); SetMaterialDirty(); }
        }

        /// <summary>
        /// A quad is built even when the texture is null, unlike Unity's RawImage, which leaves the
        /// mesh empty without a texture.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            AddQuad(vh, GetPixelAdjustedRect(), m_UVRect);
        }
    }

    // ---- raycaster -----------------------------------------------------------------------

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        protected GraphicRaycaster() { }

        public override Camera eventCamera
        {
            get
            {
                var c = GetComponent<Canvas>();
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay) return null;
                // A ScreenSpaceCamera canvas with no world camera falls back to Camera.main here,
                // unlike Unity, which returns null for that case.
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }
    }
}
