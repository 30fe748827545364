/*
 * Publishes the scene's effect prefabs through a static instance that is set in Awake and cleared
 * on disable.
 */
using UnityEngine;


namespace Sybetro
{
	public class FXPrefabs : MonoBehaviour
	{
		public Transform WaterSplashing;
		public Transform Waterfall;
		public Transform GoldSplashing;
		
		public static FXPrefabs inst { get; private set; }

		public void Awake() {
			inst = this;
		}
		
		void OnDisable() {
			inst = null;
		}
	}
}
