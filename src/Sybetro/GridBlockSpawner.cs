/*
 * Keeps at least 25 rows of level ahead by instantiating prefabs picked at random by weight and
 * stacking them along z. Blocks report in through RegisterBlock and UnregisterBlock. Registering
 * sets lastPos to one cell past the farthest block. Update appends prefabs at lastPos until the
 * row count reaches the minimum, counting every GridBlock inside each new prefab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Sybetro
{
	[Serializable]
	public class ChancePrefab
	{
		public int chance;
		public GameObject prefab;
	}
	
	public class GridBlockSpawner : MonoBehaviour
	{
		public List<ChancePrefab> Prefabs;		
		
		private List<GridBlock> blockList;
		private int blockRows;
		/// <summary>
		/// Sum of all prefab weights, computed in Start; random draws fall in 0 to chanceMax - 1.
		/// </summary>
		private int chanceMax;

		public GameObject RoadMarking;

		public Vector3 lastPos = new Vector3(0f, 0f, Grid.CELL_SIZE * 3);
		
		private int minRows = 25;
		private string lastSpawnName = String.Empty;
		
		public static GridBlockSpawner inst { get; private set; }
		
		#region Base funcs
		
		private void Start()
		{
			inst = this;
			blockList = new List<GridBlock>();			
			
			// Calc max chance;
			chanceMax = 0;
			foreach(ChancePrefab cur in Prefabs) {
				chanceMax += cur.chance;
			}
		}

		private void OnDisable()
		{
			inst = null;
		}
		#endregion
		
		public void RegisterBlock(GridBlock block)
		{
			blockList.Add(block);
			// The row count follows the registered blocks, replacing the estimate Update added
			// while spawning.
			blockRows = blockList.Count;
			RecalcBlocks();
		}

		public void UnregisterBlock(GridBlock block)
		{
			blockList.Remove(block);
			blockRows = blockList.Count;
		}
		
		private void RecalcBlocks()
		{
			lastPos = Vector3.zero;
			
			for (int i = 0, len = blockList.Count; i < len; i++) {
				GridBlock cur = blockList[i];
				Vector3 pos = cur.transform.position;
				
				if (pos.z > lastPos.z) {
					lastPos = pos;
				}
			}
			
			// One cell past the farthest block is where the next prefab goes.
			lastPos.z += Grid.CELL_SIZE;
		}
		
		private void Update()
		{
			// All missing rows are filled within one frame; a null pick just draws again.
			while (blockRows < minRows) {
				GameObject source = GetRandomBlock();
				if (source == null)	continue;

				source.transform.parent = transform;
				source.transform.position = lastPos;
				GridBlock[] blocks = source.GetComponentsInChildren<GridBlock>(true);
				blockRows += blocks.Length;
				lastPos.z += blocks.Length * Grid.CELL_SIZE;
			}
		}
		
		private GameObject GetRandomBlock()
		{
			// Weights 5, 3 and 2 give rand 0 to 9. For rand 6, the first running total of 5 is not
			// above it, but 8 is, so the second prefab is picked.
			int rand = UnityEngine.Random.Range(0, chanceMax);
			int chance = 0;
			for (int i = 0, len = Prefabs.Count; i < len; i++) {
				ChancePrefab cur = Prefabs[i];
				chance += cur.chance;
				if (chance > rand) {
					// Glade prefabs are skipped until the score reaches 60, and the scan moves to
					// the next prefab, whose total is also above rand. A skipped last prefab
					// returns null.
					if (cur.prefab.name.IndexOf("Glade") >= 0 && Ngui.inst.GamePanel.Score < 60)
						continue;
					
					// A Road right after a Road spawns RoadMarking instead, and lastSpawnName
					// keeps the earlier Road name.
					if (RoadMarking != null && cur.prefab.name.IndexOf("Road") >= 0 && lastSpawnName.IndexOf("Road") >= 0)
						return (GameObject)Instantiate(RoadMarking);
					
					lastSpawnName = cur.prefab.name;
					return (GameObject)Instantiate(cur.prefab);
				}
			}
			
			return null;
		}
	}
}
