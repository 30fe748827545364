/*
 * Once per enable, 0.1 seconds later, may place one coin on its object. On a log it goes on a
 * random log cell. Otherwise it goes in a random free column of this row and registers as a Bonus
 * GridObject, so CanJump allows landing on it. isSpawn blocks repeat spawns until the object is
 * disabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Sybetro
{
	public class MoneySpawner : MonoBehaviour
	{	
		public const int CHANCE = 10;
		
		private bool isSpawn;
		
		#region Base funcs
		
		private void OnEnable()
		{
			// Cancelling first leaves only one pending Spawn when the object is enabled again.
			CancelInvoke("Spawn");
			Invoke("Spawn", 0.1f);
		}

		private void OnDisable()
		{
			CancelInvoke("Spawn");
			isSpawn = false;
		}
		
		#endregion

		#region Main logic
		
		private void Spawn()
		{
			if (isSpawn || Grid.inst == null)	return;
			
			isSpawn = true;
			
			// Range(0, 100) gives 0 to 99 and the test is <= 10, so 11 of the 100 values spawn, an
			// 11% chance.
			int ran = UnityEngine.Random.Range(0, 100);
			
			LogObject logObj = GetComponent<LogObject>();
			if (logObj) {
				if (ran <= CHANCE) {
					GameObject money = (GameObject)Instantiate(GameLogic.inst.MoneyPrefab);
					money.transform.parent = transform;
					Vector3 pos = logObj.GetRandomValidPoint();
					pos.y = Grid.GetValidHeight(pos);
					money.transform.position = pos;
				}
			} else {
				if (ran <= CHANCE) {
					List<int> points = new List<int>();
					for (int i = 0; i < Grid.COLS; i++) {
						// Columns are checked from this row's position, 9 units apart, against the
						// Grid table as it was last rebuilt.
						Vector3 checkPos = Vector3.right * i * Grid.CELL_SIZE + transform.position;
						if (Grid.inst.IsFree(checkPos)) {
							points.Add(i);
						}
					}
				
					if (points.Count > 0) {
						int index = points[UnityEngine.Random.Range(0, points.Count)];
						
						Vector3 pos = Vector3.right * index * Grid.CELL_SIZE + transform.position;
						
						GameObject money = (GameObject)Instantiate(GameLogic.inst.MoneyPrefab);
						money.transform.parent = transform;
						money.transform.position = Grid.GetValidPos(pos);
						
						GridObject gridObj = money.AddComponent<GridObject>();
						gridObj.type = GridObject.Type.Bonus;
						gridObj.Register();
					}
				}
			}
		}
		
		#endregion
	}
}
