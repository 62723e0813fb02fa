// Stand-in for the Unity engine: UI graphics (Graphic, MaskableGraphic, Image, RawImage, raycaster).
// Also the canvas element and mesh/material interfaces. Meshes are built on demand (BuildMesh); nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }
    public interface ISerializationCallbackReceiver { void OnBeforeSerialize(); void OnAfterDeserialize(); }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    public interface IMeshModifier
    {
        void ModifyMesh(Mesh mesh);
        void ModifyMesh(VertexHelper verts);
    }

    public interface IMaterialModifier { Material GetModifiedMaterial(Material baseMaterial); }
    public interface IMaskable { void RecalculateMasking(); }

    public interface IClippable
    {
        GameObject gameObject { get; }
        RectTransform rectTransform { get; }
        void RecalculateClipping();
        void Cull(Rect clipRect, bool validRect);
        void SetClipRect(Rect value, bool validRect);
        void SetClipSoftness(Vector2 clipSoftness);
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        private static Material s_DefaultUI;
        protected static Texture2D s_WhiteTexture;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        [NonSerialized] private bool m_VertsDirty;
        [NonSerialized] private bool m_MaterialDirty;
        [NonSerialized] private UnityAction m_OnDirtyLayoutCallback;
        [NonSerialized] private UnityAction m_OnDirtyVertsCallback;
        [NonSerialized] private UnityAction m_OnDirtyMaterialCallback;
        [NonSerialized] private Mesh m_Mesh;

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

        public virtual Material materialForRendering
        {
            get
            {
                var current = material;
                foreach (var m in GetComponents<IMaterialModifier>()) current = m.GetModifiedMaterial(current);
                return current;
            }
        }

        public virtual Texture mainTexture => s_WhiteTexture ??= Texture2D.whiteTexture;

        // The mesh last built for this graphic (by Rebuild or BuildMesh).
        public Mesh workerMesh => m_Mesh ??= new Mesh();

        // ---- dirtiness ------------------------------------------------------------------------

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            m_OnDirtyLayoutCallback?.Invoke();
        }

        public virtual void SetVerticesDirty()
        {
            m_VertsDirty = true;
            m_OnDirtyVertsCallback?.Invoke();
        }

        public virtual void SetMaterialDirty()
        {
            m_MaterialDirty = true;
            m_OnDirtyMaterialCallback?.Invoke();
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender) return;
            if (m_VertsDirty) { UpdateGeometry(); m_VertsDirty = false; }
            if (m_MaterialDirty) { UpdateMaterial(); m_MaterialDirty = false; }
        }

        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        protected virtual void UpdateMaterial() => canvasRenderer.SetMaterial(materialForRendering, mainTexture);

        protected virtual void UpdateGeometry()
        {
            using (var vh = new VertexHelper())
            {
                BuildMesh(vh);
                vh.FillMesh(workerMesh);
            }
        }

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
        protected override void OnTransformParentChanged() => SetAllDirty();
        protected override void OnDidApplyAnimationProperties() => SetAllDirty();

        // ---- misc -----------------------------------------------------------------------------

        public Rect GetPixelAdjustedRect() => rectTransform != null ? rectTransform.rect : Rect.zero;

        // Cross-fades apply their target at once: the renderer's colour (read by canvasRenderer.GetColor/GetAlpha).
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
            => CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);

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

    public abstract class MaskableGraphic : Graphic, IClippable, IMaskable, IMaterialModifier
    {
        [Serializable] public class CullStateChangedEvent : UnityEvent<bool> { }

        [SerializeField] private CullStateChangedEvent m_OnCullStateChanged = new CullStateChangedEvent();
        [NonSerialized] protected bool m_ShouldRecalculateStencil = true;

        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;

        public virtual void Cull(Rect clipRect, bool validRect) => UpdateCull(!validRect);

        private void UpdateCull(bool cull)
        {
            var cr = canvasRenderer;
            if (cr.cull == cull) return;
            cr.cull = cull;
            m_OnCullStateChanged?.Invoke(cull);
            SetVerticesDirty();
        }

        public virtual void SetClipRect(Rect clipRect, bool validRect) { }
        public virtual void SetClipSoftness(Vector2 clipSoftness) { }
        public virtual void RecalculateClipping() { }
        public virtual void RecalculateMasking() { m_ShouldRecalculateStencil = true; SetMaterialDirty(); }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_ShouldRecalculateStencil = true;
        }
    }

    // ---- Image -------------------------------------------------------------------------------

    public class Image : MaskableGraphic, ISerializationCallbackReceiver, ILayoutElement, ICanvasRaycastFilter
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }

        [SerializeField] private Sprite m_Sprite;
        [NonSerialized] private Sprite m_OverrideSprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [Range(0, 1)] [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;
        [SerializeField] private float m_PixelsPerUnitMultiplier = 1f;

        protected Image() { useLegacyMeshGeneration = false; }

        public Sprite sprite
        {
            get => m_Sprite;
            set { if (ReferenceEquals(m_Sprite, value)) return; m_Sprite = value; SetAllDirty(); }
        }

        public Sprite overrideSprite
        {
            get => activeSprite;
            set { if (ReferenceEquals(m_OverrideSprite, value)) return; m_OverrideSprite = value; SetAllDirty(); }
        }

        private Sprite activeSprite => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite;

        public Type type { get => m_Type; set { if (m_Type == value) return; m_Type = value; SetVerticesDirty(); } }

        public float fillAmount
        {
            get => m_FillAmount;
            set { var v = Mathf.Clamp01(value); if (m_FillAmount == v) return; m_FillAmount = v; SetVerticesDirty(); }
        }

        public bool fillClockwise { get => m_FillClockwise; set { if (m_FillClockwise == value) return; m_FillClockwise = value; SetVerticesDirty(); } }
        public int fillOrigin { get => m_FillOrigin; set { if (m_FillOrigin == value) return; m_FillOrigin = value; SetVerticesDirty(); } }

        public float pixelsPerUnit
        {
            get
            {
                float spritePpu = activeSprite != null ? activeSprite.pixelsPerUnit : 100f;
                return spritePpu / 100f * m_PixelsPerUnitMultiplier;
            }
        }

        public override Texture mainTexture
        {
            get
            {
                if (activeSprite != null) return activeSprite.texture;
                if (material != null && material.mainTexture != null) return material.mainTexture;
                return base.mainTexture;
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            if (activeSprite != null && m_PreserveAspect && activeSprite.rect.height > 0 && r.height > 0)
            {
                float spriteRatio = activeSprite.rect.width / activeSprite.rect.height, rectRatio = r.width / r.height;
                if (spriteRatio > rectRatio) { float h = r.width / spriteRatio; r.y += (r.height - h) * rectTransform.pivot.y; r.height = h; }
                else { float w = r.height * spriteRatio; r.x += (r.width - w) * rectTransform.pivot.x; r.width = w; }
            }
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

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        public virtual float preferredWidth => activeSprite == null ? 0 : activeSprite.rect.width / pixelsPerUnit;
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        public virtual float preferredHeight => activeSprite == null ? 0 : activeSprite.rect.height / pixelsPerUnit;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;

        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
        public virtual void OnBeforeSerialize() { }
        public virtual void OnAfterDeserialize() { m_FillAmount = Mathf.Clamp01(m_FillAmount); }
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

        public override Texture mainTexture
        {
            get
            {
                if (m_Texture != null) return m_Texture;
                if (material != null && material.mainTexture != null) return material.mainTexture;
                return base.mainTexture;
            }
        }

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
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }
    }
}
