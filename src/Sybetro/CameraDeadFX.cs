/*
 * Each frame eases the main camera toward this object's position plus cameraOffset, with the
 * target clamped to the play area, while the camera's height stays unchanged.
 */
using UnityEngine;

namespace Sybetro
{
	public class CameraDeadFX : MonoBehaviour
	{
		public Vector3 cameraOffset;
		
		private float smoothTime = 0.3f;
		private Vector3 velosity = Vector3.zero;

		private void Start() {
		}
	
		private void Update() {
			Transform mainCamera = Camera.main.transform;
			
			Vector3 targetPos = transform.position;

			// The clamps keep the target inside columns 0 to 8 (x 0 to 72) and no nearer than z 9,
			// the start row.
			targetPos.x = Mathf.Clamp(targetPos.x, 0, 72f);
			targetPos.z = Mathf.Max(targetPos.z, 9f);

			float tempY = mainCamera.position.y;
			Vector3 value = Vector3.SmoothDamp(mainCamera.position, targetPos + cameraOffset, ref velosity, smoothTime);
			value.y = tempY;
			mainCamera.position = value;
		}
	}
}
