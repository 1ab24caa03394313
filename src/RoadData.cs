/*
 * Per-tile enemy data: how many are placed, which enemies they are, and their spawn points.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadData : MonoBehaviour
{
	public int enemyCount;
	
	public List<Enemy> enemies = new List<Enemy>();
	
	public List<Transform> enemyPositions = new List<Transform>();
}
