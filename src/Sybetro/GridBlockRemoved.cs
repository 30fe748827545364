/*
 * Destroys its game object once it has no children left.
 */
using UnityEngine;

namespace Sybetro
{
	public class GridBlockRemoved : MonoBehaviour
	{
		private void LateUpdate() {
			if (transform.childCount == 0) {
				Destroy(gameObject);
			}
		}
	}
}
