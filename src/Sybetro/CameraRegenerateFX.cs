/*
 * Eases the main camera from where it is to the respawned player's start view over 0.4 seconds. It
 * then turns the player's movement, border and input components back on and removes itself.
 */
using UnityEngine;

namespace Sybetro
{
	public class CameraRegenerateFX : MonoBehaviour
	{
		private Vector3 start;
		private Vector3 end;
		private float lifeTime;
	
		private float timeFX = 0.4f;
	
		private void Start() {
			start = Camera.main.transform.position;
			end = transform.position + GameLogic.inst.startCameraOffset;
		}
	
		private void Update() {
			lifeTime += Time.deltaTime;
			
			float t = Mathf.Clamp01(lifeTime / timeFX);
			// The sine curve moves fast at first and slows at the end; at t = 0.5 the camera is
			// about 71% of the way.
			Camera.main.transform.position = Vector3.Lerp(start, end, Mathf.Sin(t * Mathf.PI * 0.5f));
			
			if (lifeTime >= timeFX) {
				GetComponent<PlayerMovent>().enabled = true;
				GetComponent<CheckBordersGame>().enabled = true;
				GetComponent<PlayerController>().enabled = true;
				
				Destroy(this);
			}
		}
	}
}
