/*
 * Drops the object from 100 units above its placed position under gravity until it lands there.
 */
using UnityEngine;

namespace Sybetro
{
	public class AnvilFall : MonoBehaviour
	{
		Vector3 end = Vector3.zero;
		Vector3 force = Vector3.zero;
		
		void Start()
		{
			end = transform.position;
			transform.position += Vector3.up * 100;
		}
		
		void Update()
		{
			Vector3 tempPos = transform.position;
			
			// force holds a per-frame displacement that grows by gravity times frame time, so the
			// fall speeds up.
			force += Physics.gravity * Time.deltaTime;
			tempPos += force;
			
			// Clamping to the start height stops the fall exactly at the resting spot.
			tempPos.y = Mathf.Max(tempPos.y, end.y);
			
			transform.position = tempPos;
		}
	}
}
