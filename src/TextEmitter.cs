/*
 * Spawns short-lived feedback in the scene: floating icon-and-text popups, progress gauges, a coin
 * that flies to a currency counter, and a particle burst. Callers reach TextEmitter through its
 * static instance, which creates prefabs under its own transform (or under cameraSpace for the
 * coin) and gives each one its start position. TextElement and UI_ActionInfo then animate
 * themselves in coroutines and destroy their own GameObject when finished, so callers never clean
 * them up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextElement : MonoBehaviour
{
    public Image icon;
    public Text msg;

    Vector3 destPos;

    /// <summary>
    /// The popup starts 2 units above worldPos and drifts toward 3 units above, so the text rises
    /// one unit while it fades.
    /// </summary>
    public void Emit(Vector3 worldPos)
    {
        transform.position = worldPos + new Vector3(0, 2f, 0);
        destPos = worldPos + new Vector3(0, 3f, 0);
        StartCoroutine(EmitRoutine());
    }

    /// <summary>
    /// The popup lasts 2 seconds. It stays fully opaque for the first second, then alpha equals the
    /// remaining time, fading linearly from 1 to 0. Each frame it covers 3×deltaTime of the
    /// remaining distance to destPos, about 5% per frame at 60 fps, so the rise slows as it nears
    /// the target.
    /// </summary>
    private IEnumerator EmitRoutine()
    {
        Color targetColor = Color.white;

        icon.color = targetColor;
        msg.color = targetColor;

        float timer = 2f;

        while (true)
        {
            timer -= Time.deltaTime;
            // Clamping to 0 makes the colour set after the loop fully transparent before the
            // object is destroyed.
            if (timer < 0)
            {
                timer = 0;
                break;
            }
            else if (timer < 1f)
            {
                targetColor.a = timer;
                icon.color = targetColor;
                msg.color = targetColor;
            }

            transform.position = Vector3.Lerp(transform.position, destPos, 3f * Time.deltaTime);

            yield return null;
        }

        targetColor.a = timer;
        icon.color = targetColor;
        msg.color = targetColor;

        Destroy(gameObject);
    }
}

public class TextEmitter : MonoBehaviour
{
    public static TextEmitter instance;
    public Transform cameraSpace;
    public GameObject prefab_Element;
    public GameObject prefab_Gauge;
    public GameObject prefab_Money;
    public Transform pineConeTr;
    public Transform goldConeTr;
    public ParticleSystem buildingLvUp;

    /// <summary>
    /// The emitter that ran Awake most recently is the one other classes reach through this field.
    /// </summary>
    private void Awake() => instance = this;

    public void EmitTextOnly(Vector3 worldPos, string text)
    {
        TextElement element = Instantiate(prefab_Element, transform).GetComponent<TextElement>();
        // Hiding the icon leaves only the text; Emit below keeps the icon visible.
        element.icon.gameObject.SetActive(false);
        element.msg.text = text;
        element.Emit(worldPos);
    }

    public void EmitItemText(Vector3 worldPos, Item item, bool minus = false)
    {
        // The item count gets a sign in front, so a count of 3 gives "+3", or "-3" when minus is
        // true.
        Emit(worldPos, item.GetSprite(), (minus ? "-" : "+")+ item.Count.ToString());
    }

    public void EmitEnergyText(Vector3 worldPos, int amount)
    {
        Emit(worldPos, ResourceLoader.instance.LoadEnergySprite(), amount.ToString());
    }

    public void EmitMoneyText(Vector3 worldPos, int amount, bool isPineCone = true)
    {
        Emit(worldPos, isPineCone ? ResourceLoader.instance.LoadPineConeSprite() : ResourceLoader.instance.LoadGoldConeSprite(), amount.ToString());
    }

    void Emit(Vector3 worldPos, Sprite icon, string text)
    {
        TextElement element = Instantiate(prefab_Element, transform).GetComponent<TextElement>();
        element.icon.sprite = icon;
        element.msg.text = text;
        element.Emit(worldPos);
    }

    /// <summary>
    /// The gauge is returned so the caller can hold it; it fills over time and then destroys
    /// itself.
    /// </summary>
    public UI_ActionInfo EmitGauge(Vector3 worldPos, float time)
    {
        UI_ActionInfo action = Instantiate(prefab_Gauge, transform).GetComponent<UI_ActionInfo>();
        action.transform.position = worldPos + new Vector3(0, 3f, 0);
        action.WorkStart(time);
        return action;
    }

    /// <summary>
    /// Placed the same way as EmitGauge, but this gauge drains instead of filling.
    /// </summary>
    public UI_ActionInfo EmitReverseGauge(Vector3 worldPos, float time)
    {
        UI_ActionInfo action = Instantiate(prefab_Gauge, transform).GetComponent<UI_ActionInfo>();
        action.transform.position = worldPos + new Vector3(0, 3f, 0);
        action.CounterStart(time);
        return action;
    }

    public void EmitMoneyEffect(Vector3 fromPos, bool isPineCone = true)
    {
        StartCoroutine(MoneyEffectRoutine(fromPos, isPineCone));
    }

    /// <summary>
    /// The coin is spawned under cameraSpace rather than this emitter. Each frame it covers 10% of
    /// the remaining distance to the matching counter, whose position is read again every frame.
    /// After 1.5 seconds it is destroyed wherever it is.
    /// </summary>
    private IEnumerator MoneyEffectRoutine(Vector3 fromPos, bool isPinecone)
    {
        Transform moneyObj = Instantiate(prefab_Money, cameraSpace).transform;
        moneyObj.position = fromPos;
        moneyObj.GetComponent<Image>().sprite = isPinecone ? ResourceLoader.instance.LoadPineConeSprite() : ResourceLoader.instance.LoadGoldConeSprite();

        float timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            if (timer > 1.5f)
                break;

            moneyObj.position = Vector3.Lerp(moneyObj.position, (isPinecone ? pineConeTr : goldConeTr).position, 0.1f);
            yield return null;
        }

        Destroy(moneyObj.gameObject);
    }

    public void EmitBuildingLevelUpEffect(Vector3 worldPos)
    {
        // Depth is derived from height, so y 4 gives z 3. The one shared particle system then
        // moves there and bursts 30 particles, and a later call moves that same system.
        worldPos.z = worldPos.y - 1f;
        buildingLvUp.transform.position = worldPos;
        buildingLvUp.Emit(30);
    }
}

public class UI_ActionInfo : MonoBehaviour
{
    public Image gauge;

    public void WorkStart(float time)
    {
        StartCoroutine(TimerRoutine(time));
    }

    public void CounterStart(float time)
    {
        StartCoroutine(ReverseTimerRoutine(time));
    }

    /// <summary>
    /// The gauge fills in whole-second steps: timer counts 1, 2 and so on with a one-second wait
    /// per step, so targetTime 3 shows 1/3, then 2/3, then full. A targetTime of 1 or less breaks
    /// on the first step and shows full at once, so the division never runs with zero.
    /// </summary>
    private IEnumerator TimerRoutine(float targetTime)
    {
        float timer = 0;
        while (true)
        {
            timer += 1;
            if (timer >= targetTime)
                break;

            gauge.fillAmount = timer / targetTime;

            yield return new WaitForSeconds(1);
        }

        gauge.fillAmount = 1;
        timer = 1;

        // In the shrink phase timer drops by 2×deltaTime from 1, so it lasts about half a second.
        // Each frame the gauge scales 10% of the way toward zero, then it destroys itself.
        while (true)
        {
            timer -= Time.deltaTime * 2;
            if (timer < 0)
                break;

            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 0.1f);

            yield return null;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// The gauge drains in whole-second steps, so targetTime 3 shows 2/3, 1/3 and 0, each held for
    /// a second, before the same half-second shrink as TimerRoutine.
    /// </summary>
    private IEnumerator ReverseTimerRoutine(float targetTime)
    {
        float timer = targetTime;
        while (true)
        {
            timer -= 1;
            if (timer < 0)
                break;

            gauge.fillAmount = timer / targetTime;

            yield return new WaitForSeconds(1);
        }

        gauge.fillAmount = 0;
        timer = 1;

        while (true)
        {
            timer -= Time.deltaTime * 2;
            if (timer < 0)
                break;

            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 0.1f);

            yield return null;
        }

        Destroy(gameObject);
    }
}
