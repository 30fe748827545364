/*
 * Changes only the y scale to a target value, keeping x and z as they are when the action starts.
 */
using UnityEngine;

namespace Sybetro
{
	public class ScaleAction : CharAction
	{
		public Vector3 start = Vector3.zero;
		public Vector3 end = Vector3.zero;
		public float endY = 1;
		
		public ScaleAction(Transform target, float time, float end) : base(target, time)
		{
			endY = end;
		}
		
		public override bool Update(float dt)
		{
			bool res = base.Update(dt);
			target.transform.localScale= Vector3.Lerp(start, end, percent);
			return res;
		}
		
		protected override void OnStart()
		{
			// Read at start, so a scale queued behind a jump begins from the scale after landing.
			start = target.localScale;
			
			end = start;
			end.y = endY;
		}
	}
}
