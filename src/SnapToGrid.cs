using UnityEngine;

/// <summary>
/// On left click moves this object to the origin of the road grid cell it is in.
/// </summary>
public class SnapToGrid : MonoBehaviour
{
	private GenerateRoad _generateRoad;
	Grid<bool> grid;
	bool snapped;

	// Start is called before the first frame update
	void Start()
	{
		_generateRoad = FindObjectOfType<GenerateRoad>();
		// Reads the grid in Start because GenerateRoad creates it in Awake, which runs earlier.
		grid = _generateRoad.grid;
	}

	// Update is called once per frame
	void Update()
	{
		SnapToNearestCell();
	}

	public void SnapToNearestCell()
	{
		if (Input.GetMouseButtonDown(0))
		{
			transform.position = CellToWorldPosition();
		}	
	}

	Vector3 CellToWorldPosition()
	{
		grid.GetXY(transform.position, out int x, out int y);
		return grid.GetWorldPosition(x, y);
	}

}
