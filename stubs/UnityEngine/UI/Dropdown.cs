// Stand-in for the Unity engine: UI Dropdown.
// Options, a value clamped to them, the caption; Show() lists the options as item toggles, Hide() removes them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler
    {
        protected internal class DropdownItem : MonoBehaviour, IPointerEnterHandler
        {
            [NonSerialized] private Text m_Text;
            [NonSerialized] private Image m_Image;
            [NonSerialized] private Toggle m_Toggle;

            public Text text { get => m_Text; set => m_Text = value; }
            public Image image { get => m_Image; set => m_Image = value; }
            public Toggle toggle { get => m_Toggle; set => m_Toggle = value; }

            public virtual void OnPointerEnter(PointerEventData eventData)
            {
                if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }

            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; set => m_Image = value; }
        }

        [Serializable]
        public class OptionDataList
        {
            [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
            public List<OptionData> options { get => m_Options ??= new List<OptionData>(); set => m_Options = value; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        private static readonly OptionData s_NoOptionData = new OptionData();

        [SerializeField] private RectTransform m_Template;
        [SerializeField] private Text m_CaptionText;
        // Typed Graphic so that the scene builder does not make children for them; they hold Images and a Text.
        [SerializeField] private Graphic m_CaptionImage;
        [SerializeField] private Graphic m_ItemText;
        [SerializeField] private int m_Value;
        [SerializeField] private OptionDataList m_Options = new OptionDataList();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        [NonSerialized] private GameObject m_Dropdown;
        [NonSerialized] private GameObject m_Blocker;
        [NonSerialized] private readonly List<DropdownItem> m_Items = new List<DropdownItem>();

        protected Dropdown() { }

        public Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public Image captionImage { get => AsImage(m_CaptionImage); set { m_CaptionImage = value; RefreshShownValue(); } }
        public Text itemText { get => m_ItemText == null ? null : m_ItemText as Text ?? m_ItemText.GetComponent<Text>(); set { m_ItemText = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        private static Image AsImage(Graphic g) => g == null ? null : g as Image ?? g.GetComponent<Image>();

        public List<OptionData> options
        {
            get => (m_Options ??= new OptionDataList()).options;
            set { (m_Options ??= new OptionDataList()).options = value; RefreshShownValue(); }
        }

        public int value
        {
            get => m_Value;
            set => Set(value);
        }

        // Ignored while there are no options; otherwise clamped to them, raising onValueChanged when it changes.
        private void Set(int input, bool sendCallback = true)
        {
            if (options.Count == 0) return;
            int v = Mathf.Clamp(input, 0, options.Count - 1);
            if (v == m_Value) return;
            m_Value = v;
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        protected override void Awake()
        {
            base.Awake();
            var ci = captionImage;
            if (ci != null) ci.enabled = ci.sprite != null;
            if (m_Template != null) m_Template.gameObject.SetActive(false);
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }

        protected override void OnDisable()
        {
            ImmediateDestroyDropdownList();
            if (m_Blocker != null) Destroy(m_Blocker);
            m_Blocker = null;
            base.OnDisable();
        }

        public void RefreshShownValue()
        {
            var data = s_NoOptionData;
            if (options.Count > 0) data = options[Mathf.Clamp(m_Value, 0, options.Count - 1)] ?? s_NoOptionData;
            if (m_CaptionText != null) m_CaptionText.text = data.text ?? "";
            var ci = captionImage;
            if (ci != null)
            {
                ci.sprite = data.image;
                ci.enabled = ci.sprite != null;
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (var s in options) this.options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Show();
        public virtual void OnSubmit(BaseEventData eventData) => Show();

        // Opens the list: a "Dropdown List" child with one item (a Toggle and its label) per option, the current
        // one on, and a full-screen "Blocker" button under the root canvas that closes it.
        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_Dropdown != null) return;
            // The list is built from new objects, and the template is only hidden in Awake. Unity
            // builds the list by cloning the template.
            m_Dropdown = new GameObject("Dropdown List", typeof(RectTransform));
            m_Dropdown.transform.SetParent(transform, false);
            var listCanvas = m_Dropdown.AddComponent<Canvas>();
            listCanvas.overrideSorting = true;
            listCanvas.sortingOrder = 30000;
            m_Dropdown.AddComponent<GraphicRaycaster>();
            m_Dropdown.AddComponent<CanvasGroup>();
            var rt = (RectTransform)m_Dropdown.transform;
            rt.anchorMin = new Vector2(0f, 0f);
            rt.anchorMax = new Vector2(1f, 0f);
            rt.pivot = new Vector2(0.5f, 1f);

            var labelTemplate = itemText;
            // Item height is 1.5 times the item text's font size, with a floor of 20. For example,
            // size 14 gives 21, and with no item text each row is 20. Unity takes the height from
            // the template's item instead.
            float itemHeight = labelTemplate != null ? Mathf.Max(20f, labelTemplate.fontSize * 1.5f) : 20f;
            m_Items.Clear();
            for (int i = 0; i < options.Count; i++)
            {
                var data = options[i] ?? s_NoOptionData;
                var go = new GameObject("Item " + i + ": " + (data.text ?? ""), typeof(RectTransform));
                go.transform.SetParent(rt, false);
                var irt = (RectTransform)go.transform;
                irt.anchorMin = new Vector2(0f, 1f);
                irt.anchorMax = new Vector2(1f, 1f);
                irt.pivot = new Vector2(0.5f, 1f);
                irt.sizeDelta = new Vector2(0f, itemHeight);
                irt.anchoredPosition = new Vector2(0f, -i * itemHeight);
                var item = go.AddComponent<DropdownItem>();

                var labelGo = new GameObject("Item Label", typeof(RectTransform));
                labelGo.transform.SetParent(irt, false);
                var label = labelGo.AddComponent<Text>();
                if (labelTemplate != null)
                {
                    label.font = labelTemplate.font;
                    label.fontSize = labelTemplate.fontSize;
                    label.color = labelTemplate.color;
                    label.alignment = labelTemplate.alignment;
                }
                label.text = data.text ?? "";
                item.text = label;
                if (data.image != null)
                {
                    var imgGo = new GameObject("Item Image", typeof(RectTransform));
                    imgGo.transform.SetParent(irt, false);
                    item.image = imgGo.AddComponent<Image>();
                    item.image.sprite = data.image;
                }

                var toggle = go.AddComponent<Toggle>();
                toggle.targetGraphic = label;
                toggle.isOn = i == m_Value;
                toggle.onValueChanged.AddListener(x => OnSelectItem(toggle));
                item.toggle = toggle;
                m_Items.Add(item);
            }
            rt.sizeDelta = new Vector2(0f, options.Count * itemHeight);
            m_Blocker = CreateBlocker();
        }

        private GameObject CreateBlocker()
        {
            Canvas root = null;
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.GetComponent<Canvas>();
                if (c != null && c.isActiveAndEnabled) root = c;
            }
            var parent = root != null ? root.transform : transform.root;
            var blocker = new GameObject("Blocker", typeof(RectTransform));
            blocker.transform.SetParent(parent, false);
            var brt = (RectTransform)blocker.transform;
            brt.anchorMin = Vector2.zero;
            brt.anchorMax = Vector2.one;
            brt.sizeDelta = Vector2.zero;
            var canvas = blocker.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 29999;
            blocker.AddComponent<GraphicRaycaster>();
            blocker.AddComponent<Image>().color = Color.clear;
            blocker.AddComponent<Button>().onClick.AddListener(Hide);
            return blocker;
        }

        private void OnSelectItem(Toggle toggle)
        {
            if (!toggle.isOn) toggle.isOn = true;
            int index = m_Items.FindIndex(x => x != null && x.toggle == toggle);
            if (index < 0) return;
            value = index;
            Hide();
        }

        public void Hide()
        {
            // The list goes away at once here. Unity fades the list out and destroys it after a
            // short delay.
            ImmediateDestroyDropdownList();
            if (m_Blocker != null) { m_Blocker.SetActive(false); Destroy(m_Blocker); }
            m_Blocker = null;
            if (IsActive()) Select();
        }

        // The list is hidden at once and destroyed at the end of the frame.
        private void ImmediateDestroyDropdownList()
        {
            if (m_Dropdown != null)
            {
                m_Dropdown.SetActive(false);
                Destroy(m_Dropdown);
            }
            m_Dropdown = null;
            m_Items.Clear();
        }
    }
}
