/*
 * Moves the player one step on an arc from start to end, landing on a log when one is reached, and
 * on completion applies the landing: score, log attach, sinking, safe position or anvil. Blocking
 * action: nothing queued after it runs until it completes.
 */
using UnityEngine;

namespace Sybetro
{
	public class JumpAction : CharAction
	{
		public bool isDead = false;
		/// <summary>
		/// Height the arc returns to at percent 1.
		/// </summary>
		float endYOffset = 0;
		LogObject log;
		
		public Vector3 start = Vector3.zero;
		public Vector3 end = Vector3.zero;
		
		public Vector3 dir = Vector3.forward;
		public float up = 4;
		
		public JumpAction(Transform target, float time, Vector3 dir) : base(target, time)
		{
			this.dir = dir;
			isNest = false;
		}
		
		public override bool Update(float dt)
		{
			bool res = base.Update(dt);
			
			// Recomputing end each frame keeps the landing on a moving log.
			if(log != null)
			{
				end = log.GetValidPosition(end);
				endYOffset = end.y;
			}
			
			// Adds an arc: at percent 0.5 end is 4 units above endYOffset, at 0 and 1 none.
			end.y = endYOffset + Mathf.Sin(Mathf.PI * percent) * up;
			target.transform.position = Vector3.Lerp(start, end, percent);
            
			return res;
		}
		
		public override void OnComplete()
		{
			// Only forward jumps score and advance the camera.
			if(dir.z > 0)
			{
				GameLogic.inst.RefreshScore();
				if(!isDead) target.GetComponent<CameraFollow>().OnStepForward();
			}
			
			Transform t = Grid.GetObject(end);
			if(t != null)
			{
				// Log and Water return early, so the anvil check below is skipped for them.
				if(t.tag == "Log")
				{
					if(t.name.IndexOf("Log") >= 0)
						Sounds.Play(Sounds.log);
					else
						Sounds.Play(Sounds.floatingGrass);
					t.GetComponent<LogObject>().Atach(target);
					return;
				}
				else if(t.tag == "Water")
				{
					target.GetComponent<PlayerMovent>().Sink();
					return;
				}
				else if(t.tag == "Land" || t.tag == "Road")
				{
					GameLogic.inst.lastSafePosition = target.position;
				}
			} else
				GameLogic.inst.lastSafePosition = target.position;
			
			if(isDead)
			{
				target.GetComponent<PlayerMovent>().ShowAnvil();
			}
		}
		
		protected override void OnStart()
		{
			target.parent = null;
			start = target.position;
			// Snaps both the start cell and the target to the grid.
			end = Grid.GetValidPos(Grid.GetValidPos(start) + dir);
			endYOffset = end.y;
			
			log = Grid.GetLog(start + dir);
			if(log != null) return;
			
			// For forward or back jumps, also looks for a log half a cell to the right, then to
			// the left.
			if(Mathf.Abs(dir.z) == Grid.CELL_SIZE)
			{
				Vector3 d = dir + Vector3.right * Grid.CELL_SIZE * 0.5f;
				
				log = Grid.GetLog(start + d);
				
				if(log == null)
				{
					d = dir + Vector3.left * Grid.CELL_SIZE * 0.5f;
					log = Grid.GetLog(start + d);
				}
				
				if(log != null)
				{
					d.z = 0;
					d.Normalize();
					
					// Ignores that log when the side offset points along the log's forward.
					if(d == log.transform.forward)
						log = null;
					else
						return;
				}
			}
			
			// Blocked jump: lifeTime at total means the first Update already reports completion,
			// landing on start.
			if(!Grid.inst.CanJump(end))
			{
				end = start;
				lifeTime = totalLifeTime;
			}
			else
			{
				Tutorial.OnJump(dir);
			}
		}
	}
}
