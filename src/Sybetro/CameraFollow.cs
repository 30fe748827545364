/*
 * Moves the main camera forward with the player while a forward drift grows over time, and kills
 * the player when the camera gets too far ahead. Start records the initial camera offset and the
 * starting z. Update eases the camera, grows the drift unless the tutorial panel is visible, and
 * checks the lag. OnStepForward records each new farthest z and pulls the drift back by 5.
 */
using UnityEngine;

namespace Sybetro
{
	public class CameraFollow : MonoBehaviour
	{
		[HideInInspector]
		public Vector3 cameraOffset;
		public float offset;

		private float curZ;
		
		private float smoothTime = 0.5f;
		private float speed = 4f;
		private float distance = 30f;
		private float difOffset = 5f;
		private Vector3 velosity = Vector3.zero;
	
		private void Start()
		{
			cameraOffset = Camera.main.transform.position - transform.position;
			curZ = transform.position.z;
		}

		private void Update()
		{
			Transform mainCamera = Camera.main.transform;
			Transform player = transform;
			Vector3 targetPos = player.position;

			// The target never moves back past the farthest z reached, so stepping backwards does
			// not pull the camera back.
			if (targetPos.z < curZ) {
				targetPos.z = curZ;
			}
			
			float tempY = mainCamera.position.y;
			Vector3 value = Vector3.SmoothDamp(mainCamera.position, targetPos + cameraOffset + Vector3.forward * offset, ref velosity, smoothTime);
			value.y = tempY;
			mainCamera.position = value;

			if (Ngui.inst.TutorialPanel.Visible)
				return;

			offset += Time.deltaTime * speed;
			offset = Mathf.Clamp(offset, 0, distance);

			// This is about minus (farthest z minus player z plus drift). With the drift at its
			// cap of 30, a value of -29 or below calls PreDead.
			float maxOffset = player.position.z - value.z + cameraOffset.z;
			if (maxOffset < 0f && Mathf.Abs(maxOffset) >= distance - 1f) {
				GetComponent<PlayerMovent>().PreDead();
			}
		}

		public void OnStepForward() {
			if (curZ < transform.position.z) {
				curZ = transform.position.z;
				offset -= difOffset;
				offset = Mathf.Clamp(offset, 0, distance);
			}
		}
	}
}
