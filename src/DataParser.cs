/*
 * Declares a recipe-loading method whose body is empty, so calling it does nothing.
 */
using UnityEngine;
public class DataParser : MonoBehaviour
{
    public void LoadRecipe()
    {

    }
}
