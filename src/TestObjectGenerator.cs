/*
 * A grid-based map editor for placing nature objects. At start it draws one translucent gizmo per
 * cell, tinted by the node-type digits in the wld text, then spawns the objects listed in the obj
 * text and tints their footprints red. Each frame a preview of the selected object snaps to the
 * grid under the mouse, and a left click spawns a copy there and records its id in objectMap.
 * Number keys pick ids 1 to 10 and WASD pans the camera. P writes objectMap to Resources/obj.txt
 * as rows of digits, and O overwrites that file with zeros.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;


public class TestObjectGenerator : MonoBehaviour
{
    public GameObject prefab_Gizmo;

    /// <summary>
    /// Both grids are indexed [row y, column x], matching the text rows read in LoadMapData.
    /// </summary>
    SpriteRenderer[,] gizmoMap = new SpriteRenderer[World.gridSize, World.gridSize];
    /// <summary>
    /// Holds an object id only at each footprint's lower-left cell, with 0 everywhere else;
    /// SaveToFile writes exactly this, and LoadMapData reads it back the same way.
    /// </summary>
    int[,] objectMap = new int[World.gridSize, World.gridSize];
    NatureObject objectPreview;
    Vector3 mouseWorldPos;
    /// <summary>
    /// Indexed by node-type digit: 0 is translucent white, 1 red and 2 cyan; index 1 is also reused
    /// to mark cells an object covers.
    /// </summary>
    Color[] nodeColor = new Color[] { new Color(1, 1, 1, 0.2f), new Color(1, 0, 0, 0.2f), new Color(0, 1, 1, 0.2f) };

    /// <summary>
    /// Ranges over 1 to 10, set by keys 1 to 9 and 0.
    /// </summary>
    int currentSelectedIndex = 1;

    // Start is called before the first frame update
    void Start()
    {
        // The preview must exist before the first Update, which uses it without a null check.
        SetCurrentObject(1);
        LoadMapData();
    }

    void LoadMapData()
    {
        TextAsset text = Resources.Load<TextAsset>("wld");
        // Text row m becomes grid row m, and gizmos sit at (n + 0.5, m + 0.5), so the first line
        // of the file is the bottom row.
        string[] lines = text.text.Split('\n');

        for (int m = 0; m < World.gridSize; m++)
        {
            char[] chars = lines[m].ToCharArray();
            for (int n = 0; n < World.gridSize; n++)
            {
                var gizmo = Instantiate(prefab_Gizmo, new Vector3(n + 0.5f, m + 0.5f), Quaternion.identity);
                gizmoMap[m, n] = gizmo.GetComponent<SpriteRenderer>();
                // Subtracting 48, the code of '0', turns the digit character into its node-type
                // index.
                gizmoMap[m, n].color = nodeColor[chars[n] - 48];
            }
        }
        text = Resources.Load<TextAsset>("obj");
        lines = text.text.Split('\n');
        for (int m = 0; m < World.gridSize; m++)
        {
            char[] chars = lines[m].ToCharArray();
            for (int n = 0; n < World.gridSize; n++)
            {
                if (chars[n] - 48 > 0)
                {
                    var w = ResourceLoader.instance.ParseToObject(chars[n] - 48).GetComponent<WorldObject>();
                    // The center is chosen so the footprint's lower-left cell is (n, m); for
                    // example, a 2x3 object at n=4, m=7 gets center (5, 8.5).
                    w.SetPosition(new Vector2(n + w.ObjectSize.x * 0.5f, m + w.ObjectSize.y * 0.5f));
                    w.CalcZeroAndCenter(new Vector2(n + w.ObjectSize.x * 0.5f, m + w.ObjectSize.y * 0.5f));

                    // Recording the id means a save right after loading keeps the existing
                    // objects. These objects are only positioned, not placed, so nothing is
                    // written to World's node map.
                    objectMap[w.ZeroNodeIndex.y, w.ZeroNodeIndex.x] = chars[n] - 48;

                    for (int k = m; k < m + w.ObjectSize.y; k++)
                    {
                        for (int p = n; p < n + w.ObjectSize.x; p++)
                        {
                            gizmoMap[k, p].color = nodeColor[1];
                        }
                    }
                }

            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Snaps the preview to whole cells: the mouse point becomes a zero node, and the transform
        // moves to that footprint's center.
        objectPreview.CalcZeroAndCenter(mouseWorldPos);
        objectPreview.SetPosition(objectPreview.CenterPosition);
        // A click places only when the whole footprint lies inside the 64x64 grid.
        if (Input.GetMouseButtonDown(0) && objectPreview.ZeroNodeIndex.x >= 0 && objectPreview.ZeroNodeIndex.y >= 0
            && objectPreview.ZeroNodeIndex.x + objectPreview.ObjectSize.x <= World.gridSize && objectPreview.ZeroNodeIndex.y + objectPreview.ObjectSize.y <= World.gridSize)
        {
            var obj = ResourceLoader.instance.ParseToObject(currentSelectedIndex);

            obj.transform.position = objectPreview.transform.position;
            // Only the lower-left cell gets the id, while every footprint cell gets the red tint.
            objectMap[objectPreview.ZeroNodeIndex.y, objectPreview.ZeroNodeIndex.x] = currentSelectedIndex;

            for (int p = objectPreview.ZeroNodeIndex.y; p < objectPreview.ZeroNodeIndex.y + objectPreview.ObjectSize.y; p++)
                for (int k = objectPreview.ZeroNodeIndex.x; k < objectPreview.ZeroNodeIndex.x + objectPreview.ObjectSize.x; k++)
                    gizmoMap[p, k].color = nodeColor[1];
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            currentSelectedIndex = 1;
            SetCurrentObject(currentSelectedIndex);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            currentSelectedIndex = 2;
            SetCurrentObject(currentSelectedIndex);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            currentSelectedIndex = 3;
            SetCurrentObject(currentSelectedIndex);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            currentSelectedIndex = 4;
            SetCurrentObject(currentSelectedIndex);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            currentSelectedIndex = 5;
            SetCurrentObject(currentSelectedIndex);
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            currentSelectedIndex = 6;
            SetCurrentObject(currentSelectedIndex);
        }
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            currentSelectedIndex = 7;
            SetCurrentObject(currentSelectedIndex);
        }
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            currentSelectedIndex = 8;
            SetCurrentObject(currentSelectedIndex);
        }
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            currentSelectedIndex = 9;
            SetCurrentObject(currentSelectedIndex);
        }
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            // Key 0 selects id 10, which SaveToFile writes as ':' (48 + 10); LoadMapData reads it
            // back as 10.
            currentSelectedIndex = 10;
            SetCurrentObject(currentSelectedIndex);
        }


        if (Input.GetKey(KeyCode.W))
        {
            // Pans at 5 world units per second, independent of frame rate.
            Camera.main.transform.Translate(0, Time.deltaTime * 5, 0);
        }
        if (Input.GetKey(KeyCode.A))
        {
            Camera.main.transform.Translate(-Time.deltaTime * 5, 0, 0);
        }
        if (Input.GetKey(KeyCode.S))
        {
            Camera.main.transform.Translate(0, -Time.deltaTime * 5, 0);
        }
        if (Input.GetKey(KeyCode.D))
        {
            Camera.main.transform.Translate(Time.deltaTime * 5, 0, 0);
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            SaveToFile();
            Debug.Log("Save");
        }
        if (Input.GetKeyDown(KeyCode.O))
        {
            Reset();
            Debug.Log("Reset");
        }
    }

    void SetCurrentObject(int selectIndex)
    {
        if (objectPreview != null)
            Destroy(objectPreview.gameObject);
        // The old preview is destroyed first, so only one preview follows the mouse; the spawned
        // prefab must carry a NatureObject.
        objectPreview = ResourceLoader.instance.ParseToObject(selectIndex).GetComponent<NatureObject>();
    }

    void SaveToFile()
    {
        var build = new string[World.gridSize];
        for (int i = 0; i < World.gridSize; i++)
        {
            build[i] = string.Empty;
            for (int k = 0; k < World.gridSize; k++)
            {
                // Stores each id as one character with code 48 + id, so ids 0 to 9 become digits.
                build[i] += (char)(48 + objectMap[i, k]);
            }
        }
        // Overwrites obj.txt under the project's Assets/Resources folder, the same asset that
        // LoadMapData loads as "obj".
        using (StreamWriter f = new StreamWriter(Application.dataPath + "/Resources/obj.txt"))
        {
            foreach (var value in build)
            {
                f.WriteLine(value);
            }
        }
    }

    /// <summary>
    /// This only rewrites the file; objectMap and the spawned objects are left as they are, so
    /// pressing P afterwards writes them out again.
    /// </summary>
    void Reset()
    {
        string[] lines = new string[World.gridSize];
        for (int i = 0; i < World.gridSize; i++)
        {
            lines[i] = string.Empty;
            for (int k = 0; k < World.gridSize; k++)
            {
                lines[i] += "0";
            }
        }

        using (StreamWriter f = new StreamWriter(Application.dataPath + "/Resources/obj.txt"))
        {
            foreach (var item in lines)
            {
                f.WriteLine(item);
            }
        }
    }
}
