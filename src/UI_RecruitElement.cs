/*
 * One recruit card that shows a candidate Worker object at its portrait spot with name, stats and
 * price, and forwards its recruit button to the owning panel with its index and price. The panel
 * decides who keeps the Worker: FreeWorker hands it over to the world, while ClearElement destroys
 * any Worker still held.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_RecruitElement : MonoBehaviour
{
    public Text txt_Name;
    public Text txt_Spec;
    public Text txt_Cost;
    public Transform portraitTr;

    private int index;
    private UI_RecruitPanel master;
    private Worker worker;

    /// <summary>
    /// The default is replaced by the cost passed to SetWorker.
    /// </summary>
    private int randomCost = 1000;

    public void Init(int index_, UI_RecruitPanel master_)
    {
        index = index_;
        master = master_;
    }

    public void SetWorker(Worker worker_, int cost)
    {
        worker = worker_;
        worker.transform.localScale = new Vector3(2f, 2f, 2f);
        worker.transform.position = portraitTr.position;

        txt_Name.text = worker.Name;
        txt_Spec.text = worker.StatToString();

        randomCost = cost;
        txt_Cost.text = randomCost.ToString();

        StartCoroutine(WorkerTrackingRoutine());
    }

    /// <summary>
    /// For about one second the worker is moved to the portrait position every frame, so it follows
    /// the portrait while the panel animates open, then the routine ends.
    /// </summary>
    private IEnumerator WorkerTrackingRoutine()
    {
        float timer = 0f;

        while (true)
        {
            timer += Time.deltaTime;

            if (timer > 1f)
            {
                break;
            }

            if (worker != null && portraitTr != null)
            {
                worker.transform.position = portraitTr.position;
            }

            yield return null;
        }
    }

    public Worker GetWorker()
    {
        return worker;
    }

    public void OnClickRecruit()
    {
        master.OnClickRecruit(index, randomCost);
    }

    public void ClearElement()
    {
        if (worker != null)
        {
            worker.DestroyGameObject();
        }
    }

    public void FreeWorker()
    {
        // Returns the worker to normal size and world sorting, and drops the reference so a later
        // ClearElement leaves it alive.
        worker.transform.localScale = Vector3.one;

        SpriteRenderer[] renderers = worker.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingLayerName = "WorldObject";
            renderers[i].sortingOrder = 0;
        }

        worker = null;
    }
}
