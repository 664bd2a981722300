using UnityEngine;

/// <summary>
/// The board's background: a grid cell or a block cell at a cell of GameLevel's board.
/// </summary>
public class GridPanel : MonoBehaviour
{
    public GameLevel gameLevel;
    public GameObject gridPrefab;
    public GameObject blockGridPrefab;

    public void CreateAllGrid()
    {
        for (int x = 0; x < gameLevel.width; x++)
        {
            for (int y = 0; y < gameLevel.height; y++)
            {
                CreateGrid(x, y);
            }
        }
    }

    public void CreateGrid(int x, int y)
    {
        Create(gridPrefab, x, y);
    }

    public void CreateBlockGrid(int x, int y)
    {
        Create(blockGridPrefab, x, y);
    }

    private void Create(GameObject prefab, int x, int y)
    {
        GameObject grid = Instantiate(prefab);
        grid.transform.SetParent(transform);
        grid.transform.localPosition = new Vector2(x * gameLevel.girdSize, y * gameLevel.girdSize);
    }
}
