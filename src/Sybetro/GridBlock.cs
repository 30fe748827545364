/*
 * Decorates a level row on wake according to its name, registers it with the block spawner, and
 * destroys it once the main camera is more than 81 units (9 cells) past it. On disable it leaves
 * the spawner's list and has the Grid drop one row. This keeps the grid window in step with the
 * rows that still exist.
 */
using UnityEngine;

namespace Sybetro
{
	public class GridBlock : MonoBehaviour
	{
		private Transform target;
		
		private Transform thisTransform;
		
		private void Awake()
		{
			if (name.IndexOf("Land") >= 0) {
				Transform child = transform.GetChild(0);
				child.gameObject.AddComponent<BlockRenderFX>();
			}
			if (name.IndexOf("Water") >= 0) {
				// The two waterfalls sit half a cell beyond the row's ends, at x -4.5 and 76.5,
				// just past columns 0 and 8.
				Transform waterfall = (Transform) Instantiate(FXPrefabs.inst.Waterfall);
				waterfall.parent = transform;
				waterfall.rotation = Quaternion.Euler(0f, -180f, 0f);
				waterfall.localPosition = new Vector3(-4.5f, -0.4f, 0f);
				waterfall = (Transform) Instantiate(FXPrefabs.inst.Waterfall);
				waterfall.parent = transform;
				waterfall.rotation = Quaternion.Euler(0f, 0f, 0f);
				waterfall.localPosition = new Vector3(76.5f, -0.4f, 0f);
			} else if (transform.childCount == 3) {
				// In a three-child row, children 1 and 2 are darkened, and FadeRender is added
				// only where it is not already present.
				for (int i = 1; i < 3; i++) {
					Transform child = transform.GetChild(i);
					if (child.GetComponent<FadeRender>() == null)
						child.gameObject.AddComponent<FadeRender>();
				}
			}
		}
		
		private void Start()
		{
			if (GridBlockSpawner.inst != null) {
				GridBlockSpawner.inst.RegisterBlock(this);
			}
			
			target = Camera.main.transform;
			thisTransform = transform;
		}
		
		private void FixedUpdate()
		{
			if (target.position.z - thisTransform.position.z > Grid.CELL_SIZE * 9) {
				Destroy(gameObject);
			}
		}
		
		private void OnDisable()
		{
			if (GridBlockSpawner.inst != null) {
				GridBlockSpawner.inst.UnregisterBlock(this);
			}
			if (Grid.inst != null) {
				Grid.inst.RemoveRows(1);
			}
		}
	}
}
