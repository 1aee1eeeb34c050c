/*
 * Builds the world grid and fills it with objects. Generate turns each digit of the wld text into
 * a Node, reserves two fixed rectangles, publishes the map to World and then places the default
 * buildings. Nature objects come from one of two paths. FirstGenerateNatureObject reads the obj
 * text, places each object and saves every id in PlayerPrefs under its cell. LoadNatureObject
 * rebuilds the objects from those saved keys and hands them to World's regeneration.
 */
using System.Collections.Generic;
using StartKit;
using TMPro;
using UnityEngine;
public class WorldGridGenerater : MonoBehaviour
{
    Node[,] nodeMap;

    public void Generate()
    {
        var parent = World.instance.transform;
        nodeMap = new Node[World.gridSize, World.gridSize];

        TextAsset text = Resources.Load<TextAsset>("wld");
        string[] lines = text.text.Split('\n');
        for (int m = 0; m < World.gridSize; m++)
        {
            char[] chars = lines[m].ToCharArray();
            for (int n = 0; n < World.gridSize; n++)
            {
                // The map is indexed [row y, column x], while Node receives its position as (x,
                // y).
                nodeMap[m, n] = new Node(new Vector2Int(n, m), (NodeType)(chars[n] - 48));
            }
        }
        // Reserves rows 10 to 16 in two 13-column blocks, covering columns 11 to 23 and 26 to 38.
        for (int m = 10; m < 10 + 7; m++)
        {
            for (int n = 11; n < 11 + 13; n++)
            {
                nodeMap[m, n].isReservated = true;
            }
            for (int n = 26; n < 26 + 13; n++)
            {
                nodeMap[m, n].isReservated = true;
            }
        }
        // The map is handed to World before the default buildings are placed, so placement can use
        // World's node map.
        World.instance.nodeMap = nodeMap;
        GenerateDefaultBuilding();
    }

    void GenerateDefaultBuilding()
    {
        ResourceLoader.instance.GetObject(PlacableObjectID.Center, Vector3.zero).GetComponent<BuildingObject>().Place(new Vector3(29, 43));
        ResourceLoader.instance.GetObject(PlacableObjectID.CampFire, Vector3.zero).GetComponent<BuildingObject>().Place(new Vector3(29, 33));
    }

    //전역 자연물 생성
    public void FirstGenerateNatureObject()
    {
        TextAsset text = Resources.Load<TextAsset>("obj");
        string[] lines = text.text.Split('\n');
        for (int m = 0; m < World.gridSize; m++)
        {
            char[] chars = lines[m].ToCharArray();
            for (int n = 0; n < World.gridSize; n++)
            {
                if (chars[n] - 48 > 0)
                {
                    var w = ResourceLoader.instance.ParseToObject(chars[n] - 48).GetComponent<WorldObject>();
                    // The center is chosen so the footprint's lower-left cell is the file cell (n,
                    // m).
                    w.Place(new Vector2(n + w.ObjectSize.x * 0.5f, m + w.ObjectSize.y * 0.5f));

                    w.parseID = chars[n] - 48;
                    // The key uses the file cell; for example, n=5, m=12 gives "wo5,12".
                    // LoadNatureObject reads these same keys.
                    PlayerPrefs.SetInt("wo" + n + "," + m, chars[n] - 48);
                }
            }
        }
        // Save flushes every key written above to storage in one go.
        PlayerPrefs.SetInt("wo_first", 0);
        PlayerPrefs.Save();
    }

    public void LoadNatureObject()
    {
        List<WorldObject> list = new List<WorldObject>();
        for (int m = 0; m < World.gridSize; m++)
        {
            for (int n = 0; n < World.gridSize; n++)
            {
                // Missing keys default to 0, which is skipped, so only saved cells produce
                // objects.
                int objectId = PlayerPrefs.GetInt("wo" + n + "," + m, 0);
                if (objectId > 0)
                {
                    var w = ResourceLoader.instance.ParseToObject(objectId).GetComponent<WorldObject>();
                    w.Place(new Vector2(n + w.ObjectSize.x * 0.5f, m + w.ObjectSize.y * 0.5f));

                    w.parseID = objectId;
                    list.Add(w);
                }
            }
        }
        // Only the objects rebuilt here go to InitRegen; FirstGenerateNatureObject does not call
        // it.
        World.instance.InitRegen(list);
    }
}
