// TEMPORARY placeholder until the UI stand-in lands.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { public static EventSystem current { get; set; } }
    public class BaseEventData { public BaseEventData(EventSystem e) { } }
    public class PointerEventData : BaseEventData { public PointerEventData(EventSystem e) : base(e) { } }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { [SerializeField] private string m_Text = ""; public string text { get => m_Text; set => m_Text = value; } }
}
