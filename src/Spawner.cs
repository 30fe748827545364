/*
 * Pools GameObjects per prefab. Awake pre-instantiates each configured pool and maps it by prefab.
 * Spawn reuses an inactive object or grows the pool, and Destroy only deactivates an object so it
 * can be taken again. The static map is cleared when the registered instance is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour {

	[System.Serializable]
	public class ObjectCash
	{
		public GameObject Prefab;
		public int size;
		List<GameObject> objects = new List<GameObject>();

		public void Initialize()
		{
			objects.Clear();

			for(int i = 0; i < size; ++i)
			{
				GameObject go = GameObject.Instantiate(Prefab) as GameObject;
				go.name = go.name + i;
				go.SetActive(false);
				objects.Add(go);

				go.transform.parent = Spawner.inst.transform;
			}
		}

		public GameObject Take()
		{
			// size bounds the search and matches objects.Count, because both grow together.
			for(int i = size-1; i >= 0; --i)
			{
				GameObject go = objects[i];
				if(!go.activeSelf)
				{
					return go;
				}
			}

			// When all objects are active, say with size 3, a new one gets suffix 3 and size
			// becomes 4; Spawn parents it afterwards.
			GameObject created = GameObject.Instantiate(Prefab) as GameObject;
			created.SetActive(false);
			created.name = created.name + size;
			objects.Add(created);
			size++;
			return created;
		}
	}
	
	public ObjectCash[] cash;
	static Dictionary<GameObject, ObjectCash> objectsMap = new Dictionary<GameObject, ObjectCash>();

	public static Spawner inst{ get; private set; }

	void Awake()
	{
		if(inst != null)
		{
			Debug.Log("Spawner.inst уже существует");
			return;
		}

		inst = this;

		for(int i = 0; i < cash.Length; ++i)
		{
			ObjectCash c = cash[i];
			c.Initialize();
			// Add throws if two pools share a prefab.
			objectsMap.Add(c.Prefab, c) ;     

		}
	}

	void OnDisable()
	{
		if(inst != this) return;
		inst = null;
		objectsMap.Clear();
	}

	public static GameObject Spawn(GameObject Prefab)
	{
		if(inst == null)
		{
			Debug.LogError("Spawnner.Spawn inst == null");
			return null;
		}
		
		ObjectCash objCash = GetObjectCash(Prefab);
		GameObject go = objCash.Take();
		go.SetActive(true);
		go.transform.parent = inst.transform;
		return go;
	}

	public static void Destroy(GameObject obj)
	{
		obj.SetActive(false);
	}

	static ObjectCash GetObjectCash(GameObject Prefab)
	{
		ObjectCash value = null;

		if(objectsMap.TryGetValue(Prefab, out value))
		{
			return value;
		}
		else
		{
			// An unconfigured prefab gets an empty pool that grows by one object per Take.
			value = new ObjectCash();
			value.Prefab = Prefab;
			objectsMap.Add(Prefab, value);
			return value;
		}
	}


}
