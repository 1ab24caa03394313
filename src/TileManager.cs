/*
 * Keeps matching lists of road tile objects and their RoadData, and spawns enemies onto a tile's
 * next free spawn point; pressing T spawns testEnemy on a random tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileManager : MonoBehaviour
{
	
	#region Collections
		
		public List<GameObject> roadTiles = new List<GameObject>();
		public List<RoadData> roadDatas = new List<RoadData>();
	
	#endregion
	
	#region Debugging

		public GameObject testEnemy;

		void Update()
	{
		if (Input.GetKeyDown(KeyCode.T))
		{
			RoadData randomRoadData = roadDatas[Random.Range(0, roadDatas.Count)];
			SpawnEnemy(randomRoadData, testEnemy);
		}
	}

	#endregion
	
	#region Backend

		public void SpawnEnemy(RoadData roadData, GameObject enemyPrefab)
		{
			// enemyCount is also the index of the next free spawn point; with three positions,
			// enemies go to 0, 1 and 2, and later requests are ignored.
			if (roadData.enemyCount >= roadData.enemyPositions.Count)
			{
				return;
			}
			Transform pos = roadData.enemyPositions[roadData.enemyCount];
			
			GameObject newEnemy = Instantiate(enemyPrefab, pos.position, Quaternion.identity);

			newEnemy.transform.SetParent(roadData.transform);
			
			// UpdatePosition is read without a null check, so the prefab needs that component.
			newEnemy.GetComponent<UpdatePosition>().pos = newEnemy.transform;
			newEnemy.GetComponent<UpdatePosition>().targetPos = pos;
			
			
			roadData.enemies.Add(newEnemy.GetComponent<Enemy>());
			roadData.enemyCount++;

			roadData.GetComponentInChildren<Animation>().Play();
		}

	#endregion
}
