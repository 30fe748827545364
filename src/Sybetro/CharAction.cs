/*
 * Base timed action for the player's action queue: the first Update calls OnStart, then lifeTime
 * advances to totalLifeTime and Update reports completion. isNest true lets the queue run later
 * actions in the same frame; subclasses that set it false block them.
 */
using UnityEngine;

namespace Sybetro
{
	public class CharAction
	{
		public Transform target { get; private set; }
		
		public float lifeTime { get; protected set; }
		public float totalLifeTime { get; private set; }
		public bool isNest { get; protected set; }
		
		public bool isStarted { get; private set; }
		
		public CharAction(Transform target, float time)
		{
			isNest = true;
			lifeTime = 0;
			this.target = target;
			totalLifeTime = time;
		}
		
		public virtual bool Update(float dt)
		{
			if(!isStarted)
			{
				isStarted = true;
				OnStart();
			}
			
			// Clamping keeps lifeTime at totalLifeTime, so percent never exceeds 1.
			lifeTime = Mathf.Clamp(lifeTime + dt, 0, totalLifeTime);
			return IsComplete;
		}
		
		protected virtual void OnStart() { }
		
		public virtual void OnComplete() { }
		
		public bool IsComplete { get { return lifeTime >= totalLifeTime; } }
		public float percent { get { return lifeTime / totalLifeTime; } }
	}
}
