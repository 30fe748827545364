/*
 * Turns the player from its current rotation to face dir over the action time.
 */
using UnityEngine;

namespace Sybetro
{
	public class RotateAction : CharAction
	{
		public Quaternion start = Quaternion.identity;
		public Quaternion end = Quaternion.identity;
				
		 public Vector3 dir = Vector3.forward;
		
		public RotateAction(Transform target, float time, Vector3 dir) : base(target, time)
		{
			this.dir = dir;
		}
		
		protected override void OnStart()
		{
			// Start is taken when the action begins, not when queued, so earlier queued turns are
			// respected.
			start = target.rotation;
			
			end = Quaternion.LookRotation(dir);
		}
		
		public override bool Update(float dt)
		{
			bool res = base.Update(dt);
			// Clamp01 keeps the interpolation within start and end.
			target.transform.rotation = Quaternion.Lerp(start, end, Mathf.Clamp01(percent));
			return res;
		}
	}
}
