// Part of the Unity engine stand-in: the drag handlers and their event data.
namespace UnityEngine.EventSystems;

public interface IBeginDragHandler
{
    void OnBeginDrag(PointerEventData eventData);
}

public interface IDragHandler
{
    void OnDrag(PointerEventData eventData);
}

public interface IEndDragHandler
{
    void OnEndDrag(PointerEventData eventData);
}

public class PointerEventData
{
    public Vector2 delta { get; set; }
}
