/*
    이 클래스는 맵 그리드를 만들어 줍니다.
 */

using UnityEngine;
using System.IO;

public class TestGridGenerator : MonoBehaviour {
    public GameObject prefab_Gizmo;
    public GameObject character_Preview;
    Vector3 mouseDownPos;
    int x, y;

    Node[,] nodeMap = new Node[World.gridSize,World.gridSize];

    /// <summary>
    /// Indexed by a NodeType's integer value, so it covers the values 0, 1 and 2 that the click
    /// handlers cycle through; every tint is drawn at 20% alpha.
    /// </summary>
    Color[] nodeColor = new Color[]
    {
        new Color(1f,1f,1f,0.2f),
        new Color(1f,0f,0f,0.2f),
        new Color(0f,1f,1f,0.2f),
    };

    /// <summary>
    /// Indexed [row, column], with row being world y and column world x, matching a gizmo placed at
    /// (column + 0.5, row + 0.5).
    /// </summary>
    SpriteRenderer[,] gizmoMap = new SpriteRenderer[World.gridSize, World.gridSize];
    NodeType[,] nodeTypes = new NodeType[World.gridSize, World.gridSize];


    void Awake()
    {
        LoadDebugGrid();
    }

    public void LoadDebugGrid()
    {
        // 레벨 에디터 정보 불러오기
        TextAsset manualFile = Resources.Load<TextAsset>("wld");
        // Row i of the grid is line i, so the file needs at least gridSize lines of at least
        // gridSize characters; anything after a line's first gridSize characters, such as a
        // carriage return, is never read.
        string[] lineData = manualFile.text.Split("\n"[0]);

        // 불러온 데이터로 출력하기
        for (int i = 0; i < World.gridSize; i++)
        {
            // Each character is read as one digit: subtracting 48, the code of '0', turns '2' into
            // 2, and that value also indexes nodeColor.
            var line = lineData[i].ToCharArray();
            for (int j = 0; j < World.gridSize; j++)
            {
                // Create Gizmo
                gizmoMap[i, j] = Instantiate(prefab_Gizmo, new Vector3(j + 0.5f, i + 0.5f, 0), Quaternion.identity).GetComponent<SpriteRenderer>();

                // setting Node Info
                nodeTypes[i,j] = (NodeType)(line[j] - 48);

                // make gizmo place and color
                gizmoMap[i, j].color = nodeColor[(int)nodeTypes[i, j]];
            }
        }
    }

    /// <summary>
    /// Builds the same gizmo grid as LoadDebugGrid but marks every cell Normal and leaves each
    /// gizmo with the prefab's own colour.
    /// </summary>
    public void GenerateDebugGrid()
    {
        for (int i = 0; i < World.gridSize; i++) {
            for (int j = 0; j < World.gridSize; j++) {
                // Create Gizmo
                gizmoMap[i, j] = Instantiate(prefab_Gizmo, new Vector3(j + 0.5f, i + 0.5f, 0), Quaternion.identity).GetComponent<SpriteRenderer>();

                // setting Node Info
                nodeTypes[i, j] = NodeType.Normal;
            }
        }

    }

    private void TestUpdate()
    {


        if (Input.GetMouseButtonDown(0))
        {
            // The cast to int maps the click to its cell. A click outside 0–63 changes no cell.
            mouseDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            x = (int)mouseDownPos.x;
            y = (int)mouseDownPos.y;
            // The preview snaps to the cell centre before the bounds check, so it moves even when
            // the click is off the grid.
            character_Preview.transform.position = new Vector3(x+ 0.5f, y +0.5f, 0);

            if (x >= 0 && x < World.gridSize && y >= 0 && y < World.gridSize)
            {
                // Steps forward through the three types with wrap-around: 2 + 1 = 3, and 3 % 3 =
                // 0.
                nodeTypes[y, x] = (NodeType)(((int)nodeTypes[y, x] + 1) % 3);
                gizmoMap[y, x].color = nodeColor[(int)nodeTypes[y, x]];
            }
        }
        if (Input.GetMouseButtonDown(1))
        {
            mouseDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            x = (int)mouseDownPos.x;
            y = (int)mouseDownPos.y;
            character_Preview.transform.position = new Vector3(x + 0.5f, y + 0.5f, 0);

            if (x >= 0 && x < World.gridSize && y >= 0 && y < World.gridSize)
            {
                // Adding 2 modulo 3 steps backward without going negative: 0 becomes 2, and 2
                // becomes 1.
                nodeTypes[y, x] = (NodeType)(((int)nodeTypes[y, x] + 2) % 3);
                gizmoMap[y, x].color = nodeColor[(int)nodeTypes[y, x]];
            }

        }

        if (Input.GetKey(KeyCode.W))
        {
            // Pans 5 world units per second; scaling by Time.deltaTime keeps the speed independent
            // of frame rate.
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
        if (Input.GetKeyDown(KeyCode.Space))
        {
            character_Preview.SetActive(!character_Preview.activeSelf);
        }
        if (Input.GetKeyDown(KeyCode.P)) {
            SaveToFile();
        }
    }

    private void SaveToFile() {
        string[] lines = new string[World.gridSize];

        for (int i = 0; i < World.gridSize; i++) {
            lines[i] = string.Empty;
            for (int j = 0; j < World.gridSize; j++) {
                // Writes one character per cell while values stay in 0–9, the layout LoadDebugGrid
                // reads back.
                lines[i] += ((int)nodeTypes[i, j]).ToString();
            }
        }

        // Writes under Application.dataPath to Resources/wld.txt, the asset LoadDebugGrid loads as
        // "wld"; the using block closes and flushes the writer.
        using (StreamWriter outputFile = new StreamWriter(Application.dataPath + "/Resources/wld.txt")) {
            foreach (string line in lines) {
                outputFile.WriteLine(line);
            }
        }
    }
}
