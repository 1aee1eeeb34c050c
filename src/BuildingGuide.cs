/*
 * A placement overlay sized to a building's footprint. Init scales the drag area and two guide
 * strips and moves the confirm canvas below them; after that, drags and the confirm button's
 * result are relayed to the callbacks given to Init. Init must run before any drag or
 * OnClickButton, because both rely on what it stores.
 */
using UnityEngine;

public class BuildingGuide : MonoBehaviour
{
    SpriteRenderer[] spriteRenderers;
    BuildingGuideDragHandler dragHandler;
    Canvas worldCanvas;
    
    BuildStartEvent buildEvent;

    private void Awake()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        worldCanvas = GetComponentInChildren<Canvas>();
        dragHandler = GetComponentInChildren<BuildingGuideDragHandler>();
    }

    public void Init(Vector2Int size, BuildingDragEvent dragEvent, BuildStartEvent buildEvent)
    {
        dragHandler.transform.localScale = new Vector3(size.x, size.y, 1);
        // Strip 0 reaches one cell past each side horizontally and strip 1 does the same
        // vertically, forming a cross over the footprint; the canvas sits two units below the
        // bottom edge.
        spriteRenderers[0].transform.localScale = new Vector3(size.x + 2, size.y, 1);
        spriteRenderers[1].transform.localScale = new Vector3(size.x, size.y + 2, 1);
        worldCanvas.transform.localPosition = new Vector3(0, -size.y * 0.5f - 2, 0);

        dragHandler.Init(dragEvent);
        this.buildEvent = buildEvent;
    }

    public void SetColor(Color color)
    {
        spriteRenderers[0].color = color;
        spriteRenderers[1].color = color;
    }

    public void OnClickButton(bool okay)
    {
        buildEvent.Invoke(okay);
    }
}
