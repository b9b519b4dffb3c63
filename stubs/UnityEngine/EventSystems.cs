// Stand-in for Unity's pointer-event interfaces (UnityEngine.EventSystems).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Holds no pointer data here, unlike Unity's class.
    /// </summary>
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
