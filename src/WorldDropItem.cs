using UnityEngine;
using DG.Tweening;

/// <summary>
/// An item lying on the ground. The tag and the trigger collider let InputHandler find it under the
/// finger; when the item catcher reaches it, the item goes into the inventory and the object goes.
/// </summary>
public class WorldDropItem : MonoBehaviour {
    private Item item;
    private bool caught = false;

    private void Awake() {
        gameObject.tag = "WorldItem";
        gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
    }

    public void Drop(Item item_, Vector3 pos) {
        item = item_;
        transform.position = pos;
        GetComponentInChildren<SpriteRenderer>().sprite = item.GetSprite();
    }

    /// <summary>
    /// Lands at `to`, moving there from `from` over half a second.
    /// </summary>
    public void Drop(Item item_, Vector3 from, Vector3 to) {
        Drop(item_, from);
        transform.DOMove(to, 0.5f);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // Only the catcher picks items up, and each item once, though it is destroyed only at the
        // end of the frame.
        if (caught || other.gameObject != InputHandler.instance.itemCatcher) {
            return;
        }
        caught = true;

        PlayerData.AddItem(item);
        SoundManager.instance.PlayGetItem(transform.position);

        transform.DOKill();
        Destroy(gameObject);
    }
}
