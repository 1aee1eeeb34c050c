/*
 * Forwards each drag on this object as a main-camera world position to the callback that Init
 * stored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BuildingGuideDragHandler : MonoBehaviour, IDragHandler
{
    BuildingDragEvent dragEvent;

    public void Init(BuildingDragEvent dragEvent)
    {
        this.dragEvent = dragEvent;
    }

    public void OnDrag(PointerEventData eventData)
    {        
        dragEvent.Invoke(Camera.main.ScreenToWorldPoint(eventData.position));
    }
}
