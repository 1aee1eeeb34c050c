/*
 * Debug panel button handlers that add cones, level up the selected worker or the camp, toggle the
 * night overlay and game speed, wipe PlayerPrefs and draw the world grid. Drawing the grid reads
 * the wld text resource and places one tinted gizmo per cell. The gizmos are kept in gizmoMap, so
 * a redraw destroys the old ones first.
 */
using UnityEngine;

public class DebugManager : MonoBehaviour
{
    public static DebugManager instance = null;

    public static bool ShowGrid { get { return showGrid; } }

    private static bool showGrid = false;
    public GameObject debugPanel;
    public GameObject nightOverlay;
    public GameObject prefab_Gizmo;

    public Transform gizmoParent;
    /// <summary>
    /// Indexed by the cell's digit in the world file: 0 is white, 1 is red and 2 is cyan, all at
    /// 20% alpha.
    /// </summary>
    Color[] nodeColor = { new Color(1f, 1f, 1f, 0.2f), new Color(1f, 0f, 0f, 0.2f), new Color(0f, 1f, 1f, 0.2f) };
    SpriteRenderer[,] gizmoMap = new SpriteRenderer[World.gridSize, World.gridSize];

    private void Awake()
    {
        instance = this;
    }

    public void OnClickGrid()
    {
        // Nothing resets showGrid; each call builds the 64x64 gizmos again in place of the old ones.
        showGrid = true;
        LoadDebugGrid();
    }

    public void OnClickNight()
    {
        nightOverlay.SetActive(!nightOverlay.activeSelf);
    }


    public void OnClickExit()
    {
        Destroy(debugPanel);
    }

    public void OnClickPine()
    {
        PlayerData.PineCone += 1000;
    }

    public void OnClickGold()
    {
        PlayerData.GoldCone += 100;
    }

    public void OnClickWorkerLevelUp()
    {
        WorkerManager.instance.CurrentSelectedWorker.LevelUp();
    }

    public void OnClickCampLevelUp()
    {
        PlayerData.Debug_LevelUp();
    }

    public void OnClickSpeed()
    {
        // Any scale other than exactly 1, including 5, goes back to 1, so repeated clicks switch
        // between 1x and 5x.
        if (Time.timeScale == 1f) Time.timeScale = 5f;
        else Time.timeScale = 1f;
    }

    public void OnClickReset()
    {
        PlayerPrefs.DeleteAll();
    }

    void LoadDebugGrid()
    {
        // The file needs at least gridSize lines, each with at least gridSize characters from '0'
        // to '2'. Row j maps to y and column k maps to x, so cell (j,k) is centred at (k+0.5,
        // j+0.5).
        TextAsset worldFile = Resources.Load<TextAsset>("wld");
        string[] currentMapLine = worldFile.text.Split('\n');

        for (int j = 0; j < World.gridSize; j++)
        {
            char[] charMapLine = currentMapLine[j].ToCharArray();
            for (int k = 0; k < World.gridSize; k++)
            {
                if (gizmoMap[j, k] != null)
                    Destroy(gizmoMap[j, k].gameObject);
                gizmoMap[j, k] = Instantiate(prefab_Gizmo, new Vector3(k + 0.5f, j + 0.5f, 0f), Quaternion.identity, gizmoParent).GetComponent<SpriteRenderer>();
                gizmoMap[j, k].color = nodeColor[charMapLine[k] - '0'];
            }
        }
    }

}
