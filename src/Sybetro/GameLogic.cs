/*
 * Game controller kept as a static singleton. It owns the character roster, spawns the chosen
 * character with its matching level spawner, keeps and saves the score, and drives the
 * character-select carousel. Awake orders the roster once. Start, and any later GameLogic waking
 * up, calls Init to start a run. Regenerate respawns the last character at its last safe position.
 * The score only rises, and each rise updates the saved top score and the game panel. Update sets
 * camera height and size for portrait or landscape every frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


namespace Sybetro
{
	public class GameLogic : MonoBehaviour
	{
		/// <summary>
		/// Id of the random-choice roster entry; the pickers skip it, and Init turns it into a
		/// random owned character.
		/// </summary>
		public const int RANDOM_ID = 999;
		
		public int SelectPalyerId = 1;
		
		public GameObject[] DeadPrefabs;
		public GameObject player;
		
		public List<Player> playersObject;
		public SpawnerSkin[] skins;
		
		public GameObject MoneyPrefab;
		
		/// <summary>
		/// Id of the character actually spawned, even when the random choice was selected, so
		/// Regenerate brings back the same one.
		/// </summary>
		[HideInInspector]
		public int lastPlayerID = -1;
		[HideInInspector]
		public Vector3 lastSafePosition = Vector3.zero;
		[HideInInspector]
		public Vector3 startCameraOffset = Vector3.zero;
		
		/// <summary>
		/// Starting at -1 lets the first assignment of 0 count as a rise and reach the panel.
		/// </summary>
		private int _score = -1;
		/// <summary>
		/// Index handled by the last Recentered call; -1 makes the next call act even for the same
		/// index.
		/// </summary>
		private int _lastCenteredIndex = -1;
		
		public static GameLogic inst { get; private set; }
		
		public int oldSelectPlayerId = 0;
		
		public int score { 
			get { return _score; }
			// Values not above the current score are ignored, so the score never goes down within
			// a run.
			set {
				if (value > _score) {
					_score = value;
					
					int top = PlayerPrefs.GetInt("TopScore", 0);
					if (_score > top) {
						top = _score;
						PlayerPrefs.SetInt("TopScore", top);
					}
					
					Ngui.inst.GamePanel.Score = _score;
					Ngui.inst.GamePanel.TopScore = "TOP " + top.ToString();
				}
			}
		}
		
		#region Base funcs
		
		private void Awake()
		{
			// When a second GameLogic wakes, the first one restarts the game and this one is
			// destroyed.
			if (inst != null) {
				inst.Init();
				Destroy(this);
				return;
			}
			
			inst = this;
			
			SelectPalyerId = PlayerPrefs.GetInt("PlayerID", 1);
			
			// Entry 0 is left alone; every other entry gets its list position as id and starts
			// locked.
			for (int i = 1, len = playersObject.Count; i < len; i++) {
				playersObject[i].id = i;
				playersObject[i].isBuy = false;
			}
			
			// Entry 1 starts owned, and GetRandomPlayer falls back to it.
			playersObject[1].isBuy = true;
			
			// Starting at 2 keeps entries 0 and 1 even without a prefab; i-- re-checks the same
			// index after a removal shifts the list.
			for (int i = 2; i < playersObject.Count; i++) {
				
				if (playersObject[i].go == null) {
					playersObject.RemoveAt(i--);
				}
			}
			
			// Entry 0 is held out of the sort and put back first, while the rest are ordered by
			// skin and then id. For example, (skin B, id 1), (A, 3), (A, 2) become (A, 2), (A, 3),
			// (B, 1).
			Player tempPlayer = playersObject[0];
			playersObject.RemoveAt(0);
			
			playersObject.Sort((Player objX, Player objY) => {
				if (objX.skin == objY.skin) {
					return objX.id - objY.id;
				}
				
				return (int)objX.skin - (int)objY.skin;
			});
			
			playersObject.Insert(0, tempPlayer);
		}

		private void Start()
		{
			Init();
		}
		
		public void OnLevelWasLoaded(int level)
		{
			// Lowering _score below 0 lets the assignment of 0 pass the rise check and refresh the
			// panel.
			_score = -1;
			score = 0;
		}
		#endregion

		public void Recenter(int id) {
			StartCoroutine(WaitRecenter(id));
		}
		
		IEnumerator WaitRecenter(int id) {
			// Centering runs one frame after Recenter; the panel then shows the ownership and
			// price of the item with that id.
			yield return null;
			
			UIGame.inst.grid.CenterById(id);
			
			Ngui.inst.PlayersPanel.IsBuy = Ngui.inst.PlayersPanel.PlayersList.GetItem(id).IsBuy;
			Ngui.inst.PlayersPanel.Price = Ngui.inst.PlayersPanel.PlayersList.GetItem(id).Price;
			
			_lastCenteredIndex = -1;
		}

		/// <summary>
		/// Handles the carousel settling on an index and ignores repeats of the same index. An
		/// owned item becomes the selected character, which Init later saves; a locked item shows
		/// its price.
		/// </summary>
		public void Recentered() {
			if (_lastCenteredIndex == UIGame.inst.grid.selectedIndex)
				return;

			_lastCenteredIndex = UIGame.inst.grid.selectedIndex;
			
			PlayerItem item = Ngui.inst.PlayersPanel.PlayersList.GetItem(UIGame.inst.grid.selectedIndex);

			if (Ngui.inst.PlayersPanel.IsBuy != item.IsBuy) {
				Ngui.inst.PlayersPanel.IsBuy = item.IsBuy;
			}
			
			if (item.IsBuy) {
				SelectPalyerId = item.Id;
			} else {
				Ngui.inst.PlayersPanel.Price = item.Price;
			}
		}
		
		public void ResetPlayer()
		{
			if (player != null) {
				Destroy(player);
				player = null;
			}
		}
		
		/// <summary>
		/// Respawns the last used character at lastSafePosition but in the middle column (x 36),
		/// first destroying any object tagged Anvil. CameraRegenerateFX then moves the camera and
		/// turns control back on.
		/// </summary>
		public void Regenerate()
		{
			GameObject anvilFind = GameObject.FindWithTag("Anvil");
			Destroy(anvilFind);
			
			ResetPlayer();
			
			Player tempPlayer = GetPlayerByID(lastPlayerID);
			player = (GameObject)Instantiate(tempPlayer.go);
			
			lastSafePosition.x = 36f;
			player.layer = 0;
			player.transform.position = lastSafePosition;
			player.transform.rotation = Quaternion.identity;
			
			player.AddComponent<CameraRegenerateFX>();
			player.AddComponent<AlphaFX>();
		}
		
		/// <summary>
		/// Turns the current character's movement, border check, collider and input back on; it
		/// does nothing if no character exists.
		/// </summary>
		public void EnabledPlayer()
		{
			if (player == null)
				return;

			player.GetComponent<PlayerMovent>().enabled = true;
			player.GetComponent<CheckBordersGame>().enabled = true;
			player.GetComponent<BoxCollider>().enabled = true;
			player.GetComponent<PlayerController>().enabled = true;
			
			player.GetComponent<PlayerController>().OnPress();
			player.GetComponent<PlayerController>().OnRelease();
		}
		
		/// <summary>
		/// Picks up to three different locked characters at random, skipping the random-choice
		/// entry. Each pick is removed from the candidates, so there are no duplicates, and two
		/// candidates give two picks.
		/// </summary>
		public List<Player> GetTempPlayers()
		{
			List<Player> candidates = new List<Player>();
			
			foreach (Player cur in playersObject) {
				if (cur.id == RANDOM_ID)
					continue;
				
				if (cur.isBuy)
					continue;

				candidates.Add(cur);
			}
			
			List<Player> picked = new List<Player>();
			
			for (int i = 0; i < 3 && candidates.Count > 0; i++) {
				int id = UnityEngine.Random.Range(0, candidates.Count);
				picked.Add(candidates[id]);
				candidates.RemoveAt(id);
			}
			
			return picked;
		}
		
		/// <summary>
		/// Returns a random owned (isBuy true) or locked character, skipping the random-choice
		/// entry; when none match it falls back to roster entry 1.
		/// </summary>
		public Player GetRandomPlayer(bool isBuy)
		{
			List<Player> matching = new List<Player>();
			
			foreach (Player cur in playersObject) {
				if (cur.id == RANDOM_ID)
					continue;
				
				if (isBuy) {
					if (cur.isBuy)
						matching.Add(cur);
				} else {
					if (!cur.isBuy)
						matching.Add(cur);
				}
			}
			
			if (matching.Count == 0)	return playersObject[1];
			
			return matching[UnityEngine.Random.Range(0, matching.Count)];
		}
		
		public Player GetPlayerByID(int id)
		{
			foreach (Player cur in playersObject)
				if (cur.id == id)
					return cur;
			
			return null;
		}
		
		/// <summary>
		/// Starts a run: destroys the old character and any object tagged Spawner, saves the
		/// selected id, and spawns either the tutorial spawner or the one for the character's skin.
		/// It then places the character at (36, 0, 9), turned 180 degrees about y, and records the
		/// safe position and camera offset that Regenerate and CameraRegenerateFX use.
		/// </summary>
		public void Init()
		{
			ResetPlayer();
			PlayerPrefs.SetInt("PlayerID", SelectPalyerId);
			
			Player selectPlayer = null;
			if (SelectPalyerId == RANDOM_ID) {
				selectPlayer = GetRandomPlayer(true);
			} else {
				selectPlayer = GetPlayerByID(SelectPalyerId);
			}
			
			GameObject spawnerFind = GameObject.FindGameObjectWithTag("Spawner");
			if (spawnerFind != null)
				Destroy(spawnerFind);
			
			// The Tutorial key reads 0 until the first run sets it to 1, so the tutorial spawner
			// appears only while the key is unset.
			bool isTutorial = PlayerPrefs.GetInt("Tutorial", 0) == 0;
            if (isTutorial)
            {
                Instantiate(GetSpawnerPrefab(SkinType.Tutorial));
                PlayerPrefs.SetInt("Tutorial", 1);
            }
            else {
                Instantiate(GetSpawnerPrefab(selectPlayer.skin));
            }

			player = (GameObject)Instantiate(selectPlayer.go);
			
			lastPlayerID = selectPlayer.id;
			player.layer = 0;
			player.transform.position = new Vector3(36f, 0f, 9f);
			player.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			
			lastSafePosition = player.transform.position;
			// Taken here so CameraRegenerateFX can put the camera back at the same offset from a
			// respawned character.
			startCameraOffset = Camera.main.transform.position - player.transform.position;
		}
		
		private void RefreshCamera()
		{
			Vector3 tempCam = Camera.main.transform.position;
			// Portrait screens get a higher, wider view (height 60, size 50); landscape gets
			// height 42 and size 31.
			if (Screen.height > Screen.width) {
				tempCam.y = 60f;
				Camera.main.orthographicSize = 50f;
			} else {
				tempCam.y = 42f;
				Camera.main.orthographicSize = 31f;
			}
			
			Camera.main.transform.position = tempCam;
		}
		
		public void RefreshScore()
		{
			if (player != null) {
				// Rows travelled: z divided by 9, rounded, minus 1. The start z of 9 gives 0, and
				// z 45 gives 4.
				score = Mathf.RoundToInt(player.transform.position.z / Grid.CELL_SIZE) - 1;
			}
		}
		
		 private void Update()
		{
			RefreshCamera();
		}
		
		/// <summary>
		/// Returns the prefab of the first skin entry with that type, or null when none matches.
		/// </summary>
		private GameObject GetSpawnerPrefab(SkinType type)
		{
			for (int i = 0, len = skins.Length; i < len; i++) {
				if (skins[i].type == type) {
                    return skins[i].Prefab;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Roster entry edited in the inspector; Awake assigns id from list position and isBuy marks an
	/// owned character.
	/// </summary>
	[Serializable]
	public class Player
	{
		public string name;
		public int id;
		public GameObject go;
		public bool isBuy;
		public string price;
		public string priceAction;
	    public bool isAction;
	    public bool isNew;
	    public SkinType skin;
	}
	
	/// <summary>
	/// Links a skin type to the level spawner prefab that Init creates for it.
	/// </summary>
	[Serializable]
	public class SpawnerSkin
	{
		public SkinType type;
		public GameObject Prefab;
	}
	
	// Comparison class for Sorting
	public class _SortPlayers:IComparer
	{
		/// <summary>
		/// Same order as the sort in Awake, by skin and then by id; both arguments are expected to
		/// be Player.
		/// </summary>
		int IComparer.Compare(object x,object y)
		{
			Player P1 = x as Player;
			Player P2 = y as Player;
			if (P1.skin == P2.skin) {
				return P1.id - P2.id;
			}

			return (int)P1.skin - (int)P2.skin;
		}
	}
}
