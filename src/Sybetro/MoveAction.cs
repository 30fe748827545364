/*
 * Slides the player by dir with ease-out timing, staying in place if the target is blocked.
 */
using UnityEngine;

namespace Sybetro
{
	public class MoveAction : CharAction
	{
		public Vector3 start = Vector3.zero;
		public Vector3 end = Vector3.zero;
		
		public Vector3 dir = Vector3.forward;
		
		public MoveAction(Transform target, float time, Vector3 dir) : base(target, time)
		{
			this.dir = dir;
			isNest = false;
		}
		
		public override bool Update(float dt)
		{
			bool res = base.Update(dt);
			// Sine of percent·π/2 moves fast first: at percent 0.5 it is already 0.71 of the way.
			target.transform.position = Vector3.Lerp(start, end, Mathf.Sin(percent * Mathf.PI * 0.5f));
			return res;
		}
		
		protected override void OnStart()
		{
			start = target.position;
			end = target.position + dir;
			
			// Checked once at start; the target is not rechecked during the move.
			if(!Grid.inst.CanJump(end))
			{
				end = start;
			}
		}
	}
}
