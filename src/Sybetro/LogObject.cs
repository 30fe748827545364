/*
 * A platform spanning size cells behind its origin along its negative forward axis. Atach parents
 * the player to it, snaps the player to the nearest of those cells at ground height, and plays
 * Sink. Objects named Lily get a random turn of up to 30 degrees either way.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sybetro
{
	public class LogObject : MonoBehaviour
	{
		public int size = 2;
		
		private Animator animator;
		
		private void Start() {
			animator = GetComponent<Animator>();
			
			if (gameObject.name.IndexOf("Lily") >= 0) {
				transform.rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(-30f, 30f), 0f);
			}
		}
		
		#region Main logic
		
		public void Atach(Transform player)
		{
			Vector3 validPos = GetValidPosition(player.position);
			// Parenting makes the player move with this object.
			player.transform.parent = transform;
			player.transform.position = validPos;
			if (animator != null) {
				animator.Play("Sink");
			}
		}
		
		private List<Vector3> GetPoints()
		{
			List<Vector3> output = new List<Vector3>();
			
			for (int i = 0; i < size; i++) {
				// With size 2 at z 90 facing +z, the points are at z 90 and z 81.
				output.Add(transform.position - transform.forward * Grid.CELL_SIZE * i);
			}
			
			return output;
		}

		public Vector3 GetRandomValidPoint()
		{
			List<Vector3> points = GetPoints();
			return points[UnityEngine.Random.Range(0, points.Count)];
		}
		
		/// <summary>
		/// The nearest cell centre wins, and a tie keeps the earlier point; size must be at least
		/// 1.
		/// </summary>
		public Vector3 GetValidPosition(Vector3 pos)
		{
			List<Vector3> points = GetPoints();
			
			Vector3 output = points[0];
			float dist = Vector3.Distance(pos, output);
			
			for (int i = 1; i < size; i++) {
				float newDist = Vector3.Distance(pos, points[i]);
				if (newDist < dist) {
					dist = newDist;
					output = points[i];
				}
			}
			
			output.y = Grid.GetValidHeight(output);
			
			return output;
		}
		
		#endregion
	}
}
