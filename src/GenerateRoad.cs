using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds a rectangular road of tiles inside the camera view, going right, up, left and down, with
/// random one-tile bumps along the sides.
/// </summary>
public class GenerateRoad : MonoBehaviour
{
    private enum Direction
    {
        Right,
        Up,
        Left,
        Down,
    }
    
    /// <summary>
    /// Grid sized width by height cells of gameScale, anchored just inside the bottom-left of the
    /// camera.
    /// </summary>
    public Grid<bool> grid;
    private TileManager _tileManager;
    public GameObject roadTile;
    /// <summary>
    /// Upper bound on loop iterations; skipped duplicate positions make the final tile count lower.
    /// </summary>
    private int maxRoadTiles = 100;

    private Camera cam;

    public FloatValue gameScale;

    /// <summary>
    /// Bump counters reset whenever the preferred direction changes.
    /// </summary>
    private int amountOfTilesSinceDirectionChanged;
    private int amountOfTilesSinceLastBump;
    private bool bumped;

    private Direction preferredDirection;
    private Direction lastPreferredDirection;

    Vector3 goRight;
    Vector3 goUp;
    Vector3 goLeft;
    Vector3 goDown;

    #region Positions Fields

    private List<Vector3> borderPositions = new List<Vector3>();
    private List<Vector3> borderCornerPositions = new List<Vector3>();
    
    public int width;      // The amount of horizontal cells
    public int height;     // The amount of vertical cells
    float cellSize;   // The size of each cell in the and height of the grid

    public float roadXOffset;
    public float roadYOffset;

    Vector3 bottomLeftCamPos;
    Vector3 bottomRightCamPos;
    Vector3 topRightCamPos;

    Vector3 bottomLeftCellPos;
    Vector3 bottomRightCellPos;
    Vector3 topRightCellPos;

    Vector3 bottomLeftRoadPos;
    Vector3 bottomRightRoadPos;
    Vector3 topRightRoadPos;
    
    Vector2 pointA;
    Vector2 pointB;
    Vector2 pointC;
    Vector2 pointD;

    #endregion

    #region Backend

    /// <summary>
    /// Order matters: cell size must be set before the corner positions, and those before the grid
    /// and tiles are built.
    /// </summary>
    void Awake() 
    {
        // Get the tile manager
        _tileManager = FindObjectOfType<TileManager>();
        
        // If there is no camera set, set it to the main camera
        if (cam == null) 
        {
            cam = Camera.main;
        }

        // Set the the cell size
        cellSize = gameScale.Value;

        // Initialized the road preferred directions
        preferredDirection = Direction.Right;
        lastPreferredDirection = Direction.Right;
        
        // Get the camera corner positions
        GetCamCornerPositions();
        
        // Get the grid corner positions relative to the camera corner positions
        GetGridCornerPositions();
        
        // Set a new grid within the grid corner position bounds
        grid = new Grid<bool>(width, height, cellSize, new Vector3(bottomLeftCellPos.x, bottomLeftCellPos.y, 0));

        GenerateTiles();
    }

    void Update()
    {
        // If R is pressed, clear and generate more road tiles
        if (Input.GetKeyDown(KeyCode.R)) 
        {
            // Clearing first is required; GenerateTiles only builds when the tile list starts
            // empty or short.
            ClearTiles();
            GenerateTiles();
        }

        if(Input.GetKeyDown(KeyCode.M) && RandomChance(50))
            print("yeet");
        
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // Grid positions are cell corners, so half a cell is added to draw at the cell centre.
        Vector2 offset = new Vector2(cellSize * 0.5f, cellSize * 0.5f);
        foreach (Vector3 pos in borderPositions)
        {
            Vector2 offsetPos = new Vector2(pos.x, pos.y);
            if (offsetPos == pointA || offsetPos == pointB || offsetPos == pointC || offsetPos == pointD)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawWireSphere(offsetPos + offset, cellSize * 0.5f);
            }
            else
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawWireSphere(offsetPos + offset, cellSize * 0.5f);
            }
        }
    }

    #endregion
    
    /// <summary>
    /// Starts from pointA and steps the road clockwise, choosing the direction each iteration from
    /// the most recent tile.
    /// </summary>
    void GenerateTiles()
    {
        // Create the corner points for the road bounds
        CreateRoadCornerPoints();
        
        // Create the border positions within the given road bounds
        CreateBorderPositions();
        
        // Set the road direction to the right
        preferredDirection = Direction.Right;
        
        // If there isn't a road tile already placed, set one on the bottom left road bound (Starting like a clock)
        if (_tileManager.roadTiles.Count == 0) 
        {
            // Seeds the road so MostRecentTile has a tile to read; with an empty list it would
            // throw.
            CreateRoadTile(new Vector3(pointA.x, pointA.y, 0));
        }
        
        // If there is a road tile already placed, generate the road based on the road tiles position
        if (_tileManager.roadTiles.Count > 0 && _tileManager.roadTiles.Count < maxRoadTiles) 
        {
            // Generate the road including the starting road tile until max is reached (Content based until we have increasing difficulty over time)
            for (int i = 0; i < maxRoadTiles; i++) 
            {
                // Set the road's direction
                SetPreferredDirection();
                
                // Update the road's direction vectors
                UpdateDirectionVectors();

                // Go to a spot or bump around based on preferred road direction
                switch (preferredDirection) 
                {
                    // Go right
                    case Direction.Right:
                        // The right-hand leg passes pointA as start, but Path does not use its
                        // start point.
                        Path(pointA, goRight, goDown, goUp);
                        continue;
                    
                    // Go up
                    case Direction.Up:
                        Path(MostRecentTile(), goUp, goRight, goLeft);
                        continue;
                    
                    // Go left
                    case Direction.Left:
                        Path(MostRecentTile(), goLeft, goUp, goDown);
                        continue;
                    
                    // Go down
                    case Direction.Down:
                        // The downward leg never bumps; it always steps one cell down.
                        CreateRoadTile(new Vector3(MostRecentTile().x, MostRecentTile().y - cellSize, MostRecentTile().z));
                        continue;
                }
            }
        }
    }
    
    /// <summary>
    /// Resets all road state so a new road can be generated from scratch.
    /// </summary>
    void ClearTiles()
    {
        // Go though all road tiles and destroy them
        foreach (GameObject tile in _tileManager.roadTiles)
        {
            Destroy(tile);
        }
        
        // Clear the road tiles list
        _tileManager.roadTiles.Clear();
        // Both TileManager lists are cleared together so their indices stay paired.
        _tileManager.roadDatas.Clear();
        
        // Clear the border position list
        borderPositions.Clear();
        borderCornerPositions.Clear();
        
        // Set bumped to false
        bumped = false; 
    }

    /// <summary>
    /// Must be recomputed after each placement since every vector is relative to the newest tile.
    /// </summary>
    void UpdateDirectionVectors()
    {
        // Creates the next tile to the right of the most recent tile
        goRight = new Vector3(MostRecentTile().x + cellSize, MostRecentTile().y, MostRecentTile().z);
        
        // Creates the next tile above the most recent tile
        goUp = new Vector3(MostRecentTile().x, MostRecentTile().y + cellSize, MostRecentTile().z);
        
        // Creates the next tile to the left of the most recent tile
        goLeft = new Vector3(MostRecentTile().x - cellSize, MostRecentTile().y, MostRecentTile().z);
        
        // Creates the next tile below the most recent tile
        goDown = new Vector3(MostRecentTile().x, MostRecentTile().y - cellSize, MostRecentTile().z);
    }
    
    /// <summary>
    /// Only one turn can happen per call, and each turn requires the previous direction, so the
    /// road goes right, up, left, down in order.
    /// </summary>
    void SetPreferredDirection()
    {
        // Once the most recent tile within the road bounds, set the preferred direction to be going upwards
        if (MostRecentTile().x >= pointB.x && preferredDirection == Direction.Right)
        {
            preferredDirection = Direction.Up;
        }
        
        // Once bottom right corner is converged and the most recent tile y position is the same as the horizontal road bounds,
        // set the preferred direction to be going left
        else if (MostRecentTile().x >= pointB.x - 1 && preferredDirection == Direction.Up && MostRecentTile().y >= pointC.y)
        {
            preferredDirection = Direction.Left;
        }
        
        // Once bottom left corner is converged and the most recent tile x position is the same as the vertical road bounds,
        // set the preferred direction to be going down
        else if (MostRecentTile().x <= pointD.x && preferredDirection == Direction.Left)
        {
            preferredDirection = Direction.Down;
        }
        
        // Once top left corner is converged and the most recent tile y position is the same as the horizontal road bounds,
        // set the preferred direction to be going right
        else if (MostRecentTile().y <= pointA.y && preferredDirection == Direction.Down)
        {
            preferredDirection = Direction.Right;
        }
    }

    /// <summary>
    /// Places one tile, either straight ahead or one cell sideways; bumps alternate sides so the
    /// road returns to its line.
    /// </summary>
    void Path(Vector2 startPoint, Vector3 goDirection, Vector3 bumpDirection, Vector3 oppositeBumpDirection)
    {
        // If the preferred direction and the last direction are different,
        // set bumped tiles to false and set the amount of tiles since last bump to 0
        // And update the last direction after updating the bumped tiles
        if (preferredDirection != lastPreferredDirection)
        {
            bumped = false;
            amountOfTilesSinceLastBump = 0;
            amountOfTilesSinceDirectionChanged = 0;
            
            lastPreferredDirection = preferredDirection;
        }
        
        // If the random chance is true/good, more than 1 tile has been placed since the last bump,
        // and the most recent tile isn't adjacent to a border corner, generate a random road tile placement
        if (RandomChance(50) && amountOfTilesSinceLastBump > 1 && !AdjacentToCorner())
        {
            // If the road has bumped already, place a road tile in the opposite bump direction and set bumped to false
            if (bumped)
            {
                CreateRoadTile(oppositeBumpDirection);
                amountOfTilesSinceLastBump = 0;
                bumped = !bumped;
            }
            else // Else, place a road tile in the bump direction and set bumped to true
            {
                CreateRoadTile(bumpDirection);
                amountOfTilesSinceLastBump = 0;
                bumped = !bumped;
            }
        }
        else // Create a road tile in the preferred direction
        {
            CreateRoadTile(goDirection);
            amountOfTilesSinceLastBump++;
        }
    }
    
    /// <summary>
    /// Skips positions already holding a tile so the road never overlaps itself; skipped calls
    /// still count toward maxRoadTiles.
    /// </summary>
    void CreateRoadTile(Vector3 pos)
    {
        // Check if a road tile already exists at the new position
        foreach (GameObject tile in _tileManager.roadTiles)
        {
            // Exact Vector3 equality; positions must come from the same arithmetic to match.
            if (tile.transform.position == pos)
            {
                Debug.Log("Position already exists!");
                return;
            }      
        }
        
        // Spawn in the road tile
        GameObject newRoadTile = Instantiate(roadTile, pos, Quaternion.identity);
        
        // Set the road tile in children
        newRoadTile.transform.parent = transform;
        
        // Set the name of the road tile based on the amount of road tiles in the tile data
        newRoadTile.name = "RoadTile _" + _tileManager.roadTiles.Count;
        
        // Add the road tile to the tile data
        _tileManager.roadTiles.Add(newRoadTile);

        // Set the road tile's data
        RoadData currentRoadTile = newRoadTile.GetComponent<RoadData>();
        
        // Add the road tile's data to the tile data
        _tileManager.roadDatas.Add(currentRoadTile);
        
        // Increment amount of tiles since last direction change by 1
        amountOfTilesSinceDirectionChanged++;

        Debug.Log("Created road tile " + newRoadTile.name + " at position " + newRoadTile.transform.position);
    }

    /// <summary>
    /// Road bounds sit inside the grid by roadXOffset and roadYOffset cells; B, C and D are shifted
    /// one cell inward so they name the corner cells themselves.
    /// </summary>
    void CreateRoadCornerPoints()
    {
        // Calculate the position of the bottom left road position
        bottomLeftRoadPos.x = bottomLeftCellPos.x + roadXOffset * cellSize;
        bottomLeftRoadPos.y = bottomLeftCellPos.y + roadYOffset * cellSize;

        // Calculate the position of the bottom right road position based on the bottom left road position
        bottomRightRoadPos.x = bottomRightCellPos.x - roadXOffset * cellSize;
        bottomRightRoadPos.y = bottomRightCellPos.y + roadYOffset * cellSize;
        
        // Calculate the position of the top right road position based on the bottom right road position
        topRightRoadPos.x = bottomRightCellPos.x - roadXOffset * cellSize;
        topRightRoadPos.y = topRightCellPos.y - roadYOffset * cellSize;
        
        // Point A = Set the Bottom Left Road Bound Corner
        pointA = new Vector2(bottomLeftRoadPos.x, bottomLeftRoadPos.y);
        
        // Point B = Set the Bottom Right Road Bound Corner
        pointB = new Vector2(bottomRightRoadPos.x - cellSize, bottomRightRoadPos.y);

        // Point C = Set the Top Right Road Bound Corner
        pointC = new Vector2(topRightRoadPos.x - cellSize, topRightRoadPos.y - cellSize);

        // Point D = Set the Top Left Road Bound Corner
        pointD = new Vector2(bottomLeftRoadPos.x, topRightRoadPos.y - cellSize);
    }

    /// <summary>
    /// Collects grid cells lying on the road rectangle's edge, then records which of them are the
    /// four corners.
    /// </summary>
    void CreateBorderPositions()
    {
        // Goes through all of the grid's positions
        foreach (Vector3 pos in grid.allPositions)
        {
            // If the grid position is within the road bounds and on the border, add it to the border list
            if (WithinRoadBounds(pos, bottomLeftRoadPos, bottomRightRoadPos, topRightRoadPos) &&
                OnBorder(pos, bottomLeftRoadPos, topRightRoadPos))
            {
                borderPositions.Add(pos);
            }
        }
        
        // Goes through each border position
        foreach (Vector3 pos in borderPositions)
        {
            // Gets the position as a 2D point
            Vector2 offsetPos = new Vector2(pos.x, pos.y);
            
            // If the offset position matches any of the corner points of the road bounds,
            // add it to the road bounds corner positions list
            if (offsetPos == pointA || offsetPos == pointB || offsetPos == pointC || offsetPos == pointD)
            {
                // Prevents duplicate corners.
                if (!borderCornerPositions.Contains(offsetPos))
                {
                    borderCornerPositions.Add(offsetPos);
                }
            }
        }
    }

    /// <summary>
    /// Viewport 0 and 1 map to the camera's edges at the given depth.
    /// </summary>
    void GetCamCornerPositions()
    {
        // Gets the camera's bottom left corner position (Adds 1 more unit plus the near clip to keep the points within the viewpoint and prevent the border from being spawned offscreen)
        bottomLeftCamPos = cam.ViewportToWorldPoint(new Vector3(0, 0, cam.nearClipPlane + 1));
        
        // Gets the camera's bottom right corner position (Adds 1 more unit plus the near clip to keep the points within the viewpoint and prevent the border from being spawned offscreen)
        bottomRightCamPos = cam.ViewportToWorldPoint(new Vector3(1, 0, cam.nearClipPlane + 1));
        
        // Gets the camera's top right corner position (Adds 1 more unit plus the near clip to keep the points within the viewpoint and prevent the border from being spawned offscreen)
        topRightCamPos = cam.ViewportToWorldPoint(new Vector3(1, 1, cam.nearClipPlane + 1));
    }
    
    /// <summary>
    /// Grid starts two cells above the camera's bottom edge with a small x inset; right and top
    /// edges follow from width and height.
    /// </summary>
    void GetGridCornerPositions()
    {
        // Gets the bottom left corner position within the bottom left corner of the camera
        bottomLeftCellPos.x = bottomLeftCamPos.x + 0.025f;
        bottomLeftCellPos.y = bottomLeftCamPos.y + 2 * cellSize;
        bottomLeftCellPos.z = bottomLeftCamPos.z;
        
        // Gets the bottom right corner position within the bottom right corner of the camera
        bottomRightCellPos.x = bottomLeftCellPos.x + width * cellSize;
        bottomRightCellPos.y = bottomLeftCellPos.y;
        bottomRightCellPos.z = bottomLeftCellPos.z;

        // Gets the top right corner position within the top right corner of the camera
        topRightCellPos.x = bottomRightCellPos.x;
        topRightCellPos.y = bottomLeftCellPos.y + height * cellSize;
        // Top-right z is 0 while the other corners keep the camera-derived z.
        topRightCellPos.z = 0;
    }
    
    /// <summary>
    /// Index of the last tile; with an empty list index 0 is used and the lookup throws.
    /// </summary>
    Vector3 MostRecentTile()
    {
        return _tileManager.roadTiles[_tileManager.roadTiles.Count == 0 ? 
                   _tileManager.roadTiles.Count : 
                   _tileManager.roadTiles.Count - 1] // Minus 1 to not create an off by 1 error, since we're working with an array's index
                   .transform.position;
    }

    /// <summary>
    /// Falls back to the newest tile when fewer than three exist.
    /// </summary>
    Vector3 ThirdMostRecentTile()
    {
        if (_tileManager.roadTiles.Count > 2)
        {
            return _tileManager.roadTiles[_tileManager.roadTiles.Count -3].transform.position;
        }
        else
        {
            return MostRecentTile();
        }
        
        
    }

    Vector3 CellToWorldPosition(Vector3 pos)
    {
        grid.GetXY(pos, out int x, out int y);
        return grid.GetWorldPosition(x, y);
    }

    /// <summary>
    /// False when the tile is at least 1 unit inside the rectangle on either axis; the 1 is world
    /// units, not cells.
    /// </summary>
    bool AdjacentToCorner()
    {
        // Checks if the most recent road tile is on a corner
        if (MostRecentTile().x >= pointA.x + 1 && MostRecentTile().x <= pointB.x - 1) return false;
        if (MostRecentTile().y >= pointA.y + 1 && MostRecentTile().y <= pointC.y - 1) return false;
        return true;
    }

    /// <summary>
    /// Bottom and left edges are inclusive, right and top exclusive.
    /// </summary>
    bool WithinRoadBounds(Vector3 pos, Vector3 bottomLeft, Vector3 bottomRight, Vector3 topRight)
    {
        if (pos.x >= bottomLeft.x && pos.x < bottomRight.x)
        {
            if (pos.y >= bottomLeft.y && pos.y < topRight.y)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Exact float compares; this holds only because the positions come from the same cell
    /// arithmetic.
    /// </summary>
    bool OnBorder(Vector3 pos, Vector3 bottomLeft, Vector3 topRight)
    {
        if(pos.x == bottomLeft.x || pos.y == bottomLeft.y || pos.x == topRight.x - cellSize || pos.y == topRight.y - cellSize)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Range gives 0 to 99; chance is replaced by 100 minus chance, and the result is true when
    /// that is at least the roll, so 50 gives 51 in 100.
    /// </summary>
    bool RandomChance(int chance)
    {
        int min = 0;
        int max = 100;
        int possibleWin = Random.Range(min, max);
        chance = Mathf.Abs(chance - max);
        if (chance >= possibleWin)
        {
            return true;
        }
        
        return false;
    }
    
}
