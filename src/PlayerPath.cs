/*
 * Moves the player around the road loop. At Start the player is placed on a random road tile and
 * that position is remembered. Each Looping frame it targets the tile after the one it stands on,
 * wrapping from the last tile back to the first, and steps toward it at playerSpeed, scaled by the
 * warp multiplier during timewarp. It also sets the roll animation's speed and sign from the
 * horizontal direction. Standing on the start position raises the loop manager's loopCount, and
 * outside Looping the roll animation is frozen.
 */
using UnityEngine;

public class PlayerPath : MonoBehaviour
{
    
	private TileManager _tileManager;
	private LoopManager _loopManager;
	[SerializeField] GameObject currentTile;
	[SerializeField] float playerSpeed;
	[SerializeField] float rollSpeed;

	public FloatValue warpSpeedMultiplier;

	public SpriteRenderer playerSprite;

	bool canCountLoop = false;

	Vector3 nextPos;
	Vector3 startPos;
	public Animation moveAnim;

	// Start is called before the first frame update
	void Start()
	{
		#region Get Components
		_loopManager = FindObjectOfType<LoopManager>();
		_tileManager = FindObjectOfType<TileManager>();
		
		GetCurrentTile();
		// Placement ignores the current-tile lookup above it.
		SpawnPlayerOnRandomRoadTile();
		#endregion
		startPos = transform.position;
	}


	void Update()
	{
		if (_loopManager.gameState == LoopManager.GameState.Looping)
		{
			SetNextPos();
			MoveToNextPos();
			FlipSprite();
			
			// Because startPos is the spawn tile, this matches on every frame the player stands
			// there, including the first Looping frame before any movement.
			if (transform.position == startPos)
			{
				canCountLoop = true;
				
				if (transform.position == startPos)
				{
					canCountLoop = false;
					_loopManager.loopCount++;
				}
			}
		}
		else
		{
			moveAnim["rotate360"].speed = 0;
		}

	}

	void SpawnPlayerOnRandomRoadTile()
	{
		// roadTiles and roadDatas grow together, so a count from roadDatas bounds an index into
		// roadTiles; integer Random.Range excludes its upper bound.
		transform.position = _tileManager.roadTiles[Random.Range(0, _tileManager.roadDatas.Count)].transform.position;
	}

	void GetCurrentTile()
	{
		RaycastHit2D hit = Physics2D.CircleCast(transform.GetChild(0).position, 0.1f, Vector2.one);
		if (hit)
		{
			currentTile = hit.transform.gameObject;
		}
	}
	
	void MoveToNextPos()
	{
		float step;
		if (_loopManager.timewarp)
		{
			step =  playerSpeed * warpSpeedMultiplier.Value *  Time.deltaTime;
		}
		else
		{
			step =  playerSpeed * Time.deltaTime;
		}
		
		// MoveTowards never overshoots, so the player lands exactly on nextPos, which lets the
		// exact equality in SetNextPos match on arrival.
		transform.position = Vector3.MoveTowards(transform.position, nextPos, step);
	}

	void SetNextPos()
	{
		// Targets change only on frames when the player sits exactly on a tile; between tiles the
		// previous target is kept. For example, on tile 3 of 10 the target is tile 4, and on tile
		// 9 it wraps to tile 0.
		for (int i = 0; i < _tileManager.roadTiles.Count; i++)
		{
			if (transform.position == _tileManager.roadTiles[i].transform.position)
			{
				if (i < _tileManager.roadTiles.Count - 1)
				{
					nextPos = _tileManager.roadTiles[i + 1].transform.position;
				}
				else
				{
					nextPos = _tileManager.roadTiles[0].transform.position;
				}
			}
		}
	}

	GameObject CurrentTile()
	{
		RaycastHit2D hit = Physics2D.CircleCast(transform.GetChild(0).position, 0.1f, Vector2.zero);
		if (hit)
		{
			return hit.transform.gameObject;
		}

		return null;
	}

	void FlipSprite()
	{
		
		// Moving right gives a negative roll speed; moving left or straight up or down gives a
		// positive one.
		if (transform.position.x >= nextPos.x)
		{
			if (_loopManager.timewarp)
			{
				moveAnim["rotate360"].speed =  rollSpeed * warpSpeedMultiplier.Value;
			}
			else
			{
				moveAnim["rotate360"].speed = rollSpeed;
			}
		}
		else
		{
			if (_loopManager.timewarp)
			{
				moveAnim["rotate360"].speed = -rollSpeed * warpSpeedMultiplier.Value;
			}
			else
			{
				moveAnim["rotate360"].speed = -rollSpeed;
			}
		}

	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(nextPos, 0.25f);
	}
}
