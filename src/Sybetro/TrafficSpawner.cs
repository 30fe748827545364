using UnityEngine;
using System.Collections.Generic;

namespace Sybetro
{
	/// <summary>
	/// Runs one lane: takes cars or logs from the pool at one end, moves them to the other end and
	/// returns them.
	/// </summary>
	public class TrafficSpawner : MonoBehaviour
	{


		public GameObject[] Prefabs;
		public Vector2 speedRand = new Vector2(8, 12);
		public Vector2 timeRand = new Vector2(3, 5);
		public int boardSize = 3;
		Vector3 start = Vector3.zero;
		Vector3 end = Vector3.zero;
		
		Vector3 dir = Vector3.one;
		float speed = 0.0f;
		float timer = 0.0f;
		float timeSpawn = 0.0f;
		/// <summary>
		/// Shared by every spawner so lanes pick speeds at least 3 apart; the check is dropped when
		/// no speed of the range lies more than 3 from it, or the loop could not end.
		/// </summary>
		static float lastSpeed = 0;
		List<Transform> objectsList;

		bool isStarted = false;
		bool isLog = true;

		void Awake()
		{

		
			objectsList = new List<Transform>();

		}

		void Start()
		{
			//случайная скорость
			do
			{
				speed = Random.Range(speedRand.x, speedRand.y);
			}
			while(Mathf.Abs(lastSpeed - speed) < 3f && Mathf.Max(speedRand.y - lastSpeed, lastSpeed - speedRand.x) > 3f);

			lastSpeed = speed;

			//время спавна не может быть меньше, чем 9/speed*3.25
			float waittime = (Grid.CELL_SIZE / speed) * 3.25f;
			if (waittime > timeRand.x)
				timeRand.x = waittime;

			// When both bounds are raised, the upper one goes a second higher so the range stays
			// non-empty.
			if (waittime > timeRand.y)
				timeRand.y = waittime + 1;

			//настройка позиций спавна/деспавна
			start = transform.position;
			// boardSize 3 makes the lane run from 27 units left of the row to 108 units right of
			// it.
			start.x -= boardSize * Grid.CELL_SIZE;
			end = transform.position;
			end.x += Grid.CELL_SIZE * Grid.COLS + (boardSize * Grid.CELL_SIZE);

			if (Random.value > 0.5f)
			{
				Vector3 temp = start;
				start = end;
				end = temp;
			}

			dir = (end - start).normalized;

			//назначаем время до спавна объекта
			timeSpawn = Random.Range(timeRand.x, timeRand.y);
			timer = Random.Range(0, timeSpawn);

		


			//спавним/деспавним объекты пока не прогреется уровень
			isLog = Prefabs[0].name.IndexOf("Log") >= 0;

			// 50 steps at maximumDeltaTime fill the lane before play; isStarted is still false, so
			// no OnSpawn or horn fires.
			for (int i = 0; i < 50; ++i)
			{
				UpdateTimer(Time.maximumDeltaTime);
				UpdateObjects(Time.maximumDeltaTime);
			}

			isStarted = true;

			// Objects spawned during warm-up get their sound started here, once.
			AudioSource source;
			//Запускаем звук у объектов, у которых он не запущен
			for (int i = 0, c = objectsList.Count; i < c; ++i)
			{
				source = objectsList[i].GetComponent<AudioSource>();

				if (source != null && !source.isPlaying)
				{
					source.Play();
				}
			}

		}

		void Update()
		{
			UpdateTimer(Time.deltaTime);
			UpdateObjects(Time.deltaTime);

		}

		void UpdateTimer(float dt)
		{
			//добавляем время
			timer += dt;

			//спавним объект через timeSpawn
			if (timer >= timeSpawn)
			{
				Spawn();
				timer = 0;

				//назначаем новое время до спавна объекта
				timeSpawn = Random.Range(timeRand.x, timeRand.y);
			}
		}

		void UpdateObjects(float dt)
		{

			//Перемещаем объекты. Удаляем, если достигли коенчной позиции.
			for (int i = 0, c = objectsList.Count; i < c; ++i)
			{
				Transform tr = objectsList[i];
				
				
				float currSpeed = speed;

				// Logs outside the 9-cell span, widened by their length, move at 2.5 times the top
				// speed.
				if (isLog)
				{
					int size = tr.GetComponent<LogObject>().size - 1;


					Vector3 forward = tr.forward;

					if (forward.x > 0)
					{
						if (tr.position.x < Grid.CELL_SIZE || tr.position.x > Grid.CELL_SIZE * (Grid.COLS + size))
						{
							currSpeed = speedRand.y * 2.5f;
						}
					}
					else
					{
						if (tr.position.x < -Grid.CELL_SIZE * size || tr.position.x > Grid.CELL_SIZE * Grid.COLS)
						{
							currSpeed = speedRand.y * 2.5f;
						}
					}
				}

				//передвижение
				Vector3 pos = tr.position + dir * currSpeed * dt;
				tr.position = pos;

				//достигли десрима
				if (Vector3.Distance(pos, end) < currSpeed * dt)
				{

					ReleaseObject(tr);
					Spawner.Destroy(tr.gameObject);
					// Removing during the loop, so both count and index step back.
					objectsList.RemoveAt(i);
					c--;
					i--;
					

				}
			}
		}

		/// <summary>
		/// Child objects with their own Rigidbody are destroyed before the object goes back to the
		/// pool; the root's Rigidbody is kept.
		/// </summary>
		void ReleaseObject(Transform tr)
		{
			Component[] comps = tr.GetComponentsInChildren<Rigidbody>();
			foreach (Component co in comps)
			{
				if (co.transform != tr)
				{
					Debug.Log(co.gameObject);
					Destroy(co.gameObject);
				}

			}
		}

		void Spawn()
		{
			//Выбираем случайной объект и спавним
			GameObject obj = Spawner.Spawn(Prefabs[Random.Range(0, Prefabs.Length)]);

			// Spawner.Spawn returns null when no Spawner instance exists.
			if(obj == null)
			{
				return;
			}

			Transform tr = obj.transform;
			tr.position = start;
			tr.LookAt(end);

			objectsList.Add(tr);

			//во время гейплея завпнили машинку, запускаем звуковой сигнал машинки
			if(isStarted) 
			{
				// OnSpawn reaches components on this object and its children, such as TrainSignal,
				// only for spawns during play.
				BroadcastMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);

				AudioSource source = tr.GetComponent<AudioSource>();
				if (source != null && !source.isPlaying)
				{
					source.Play();
				}
			}

		}

		/// <summary>
		/// Returns every live object to the pool when the lane is disabled.
		/// </summary>
		void OnDisable()
		{


			if (objectsList != null)
			{
				for(int i = 0, c = objectsList.Count; i < c; ++i)
				{
					if(objectsList[i]!=null){
						Spawner.Destroy(objectsList[i].gameObject);
					}
				}
				objectsList.Clear();
			}
		}

	}
}
