/*
 * Start places one random prefab at this position as a child with a GridObject. It first destroys
 * the first child if hasChanged is set.
 */
using UnityEngine;

namespace Sybetro
{
	public class RandomSpawnObject : MonoBehaviour
	{

		public Transform[] Prefabs;

		void Start()
		{

			if (transform.hasChanged)
			{
				Destroy(transform.GetChild(0).gameObject);
			}

			Transform tr = Instantiate(Prefabs[Random.Range(0, Prefabs.Length)]) as Transform;
			tr.position = transform.position;
			tr.parent = transform;
			tr.gameObject.AddComponent<GridObject>();
		}
	}
}
