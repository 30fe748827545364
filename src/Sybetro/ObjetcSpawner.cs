/*
 * Builds one row of scenery in Awake. Side objects go in cells outside a skipped middle range, and
 * center objects go across the grid columns. Each object is chosen by weighted random pick from
 * its SpawnerData array and parented here. Center objects that have a GridObject are registered.
 * Both arrays are then cleared.
 */
using UnityEngine;

namespace Sybetro
{
	public class ObjetcSpawner : MonoBehaviour
	{
		[System.Serializable]
		public class SpawnerData
		{
			public GameObject Prefab;
			public bool isGrid = false;
			public bool randomRotate = true;
			public int chance = 100;
		}

		public SpawnerData[] ObjectsCenter;
		public SpawnerData[] ObjectsSide;
		public bool centerCell = false;
		int chanceCenter = 0;
		int chanceSide = 0;
		public float chance = 0.75f;


		void Awake()
		{
			chanceCenter = CalcChanceAll(ObjectsCenter);
			chanceSide = CalcChanceAll(ObjectsSide);

			//Create Side
			if(chanceSide > 0)
			{
				// Indices 9 to 17 are skipped. Indices 8 and 18, next to that range, are always
				// filled; the other cells are filled with an 80% chance.
				for(int i = 0; i < 27; ++i)
				{
					bool isInCenter = (i >= 9 && i <= 17);
					if(isInCenter) continue;

					if(Random.value < 0.8f || i == 8 || i == 18)
					{
						Transform tr = CreateObject(ObjectsSide, chanceSide);
						Vector3 pos = Vector3.left * Grid.CELL_SIZE * Grid.COLS;
						pos += Vector3.right * i * Grid.CELL_SIZE;
						tr.localPosition = pos;
						tr.position = Grid.GetValidPos(tr.position);
					}
				}
			}

			//CreateCenter
			if(chanceCenter > 0)
			{
				for(int i = 0; i < Grid.COLS; ++i)
				{
					bool isCenter = (i == 4);
					// Column 4 stays empty unless centerCell is set, and then it is always filled.
					if(isCenter && !centerCell) continue;

					bool usedDef = isCenter && centerCell;

					if(Random.value < chance || usedDef)
					{
						Transform tr = CreateObject(ObjectsCenter, chanceCenter);
						Vector3 pos = Vector3.right * i * Grid.CELL_SIZE;
						tr.position = Grid.GetValidPos(transform.position + pos);
						GridObject gridObject = tr.GetComponent<GridObject>();
						if(gridObject != null) gridObject.Register();
					}
				}
			}

			ObjectsCenter = null;
			ObjectsSide = null;

		}

		int CalcChanceAll(SpawnerData[] array)
		{
			int all = 0;

			for(int i = 0, c = array.Length; i < c; ++i)
			{
				all += array[i].chance;
			}

			return all;
		}

		SpawnerData GetRandomObject(SpawnerData[] array, int chanceAll)
		{
			// Weighted pick example: with chances 100 and 50, rnd runs 0 to 149. Values below 100
			// pick the first entry and the rest pick the second.
			int rnd =  Random.Range(0, chanceAll);

			int chancesum = 0;

			for(int i = 0, c = array.Length; i < c; ++i)
			{
				chancesum += array[i].chance;

				if(chancesum > rnd)
				{
					return array[i];
				}
			}


			return null;
		}

		Transform CreateObject(SpawnerData[] Objects, int chanceAll)
		{
			SpawnerData data = GetRandomObject(Objects, chanceAll);
			GameObject go = GameObject.Instantiate(data.Prefab) as GameObject;
			go.transform.parent = transform;

			if(data.randomRotate)
			{
				float r = Random.value * 360f;
				// This snaps to a multiple of 90: 200 becomes 180.
				r -= r % 90;
				go.transform.localRotation = Quaternion.Euler(0, r, 0);
			}

			if(data.isGrid && go.GetComponent<GridObject>() == null)
			{
				go.AddComponent<GridObject>();
			}

			return go.transform;
		}

	}
}
