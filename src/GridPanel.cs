using UnityEngine;

public class GridPanel : MonoBehaviour
{
    public void CreateAllGrid()
    {
    }

    public void CreateGrid(int x, int y)
    {
    }

    public void CreateBlockGrid(int x, int y)
    {
    }
}
