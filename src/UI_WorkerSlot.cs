using UnityEngine;
using UnityEngine.UI;

public class UI_WorkerSlot : MonoBehaviour
{
    public Text txt_Energy;                         // 남은 기력/총 기력
    public Image img_EnergyGauge;             // 기력 게이지 (남은 기력 / 총 기력)

    public Image img_Portrait;                // 일꾼 초상화
    public Image img_WorkInfoIcon;       // 일에 따른 정보 (다 했다, 뭔가 일이 있다)

    /// <summary>
    /// Passed back to UIManager on click to identify this slot.
    /// </summary>
    private int index;                                  // WorkChoice 패널 위의 일꾼 정보 인덱스

    public void Init(int index_)
    {
        index = index_;
    }
    public void UpdateWorkerInfo(Worker worker)
    {
        img_Portrait.sprite = ResourceLoader.instance.LoadWorkerPortrait(worker.LookID);
        // Work info icon is hidden whenever a new worker is shown.
        img_WorkInfoIcon.gameObject.SetActive(false);

        RefreshEnergy(worker);
    }
    public void RefreshEnergy(Worker worker)
    {
        // Float cast keeps the division fractional, e.g. 3/4 fills 0.75; MaxEnergy of zero makes a
        // non-finite fill.
        img_EnergyGauge.fillAmount = (float)worker.CurrentEnergy / worker.MaxEnergy;
        txt_Energy.text = worker.CurrentEnergy + "/" + worker.MaxEnergy;
    }

    // Clicked -> Show select worker
    public void OnPointerClick()
    {
        UIManager.instance.OnClickWorker(index);
    }
}
