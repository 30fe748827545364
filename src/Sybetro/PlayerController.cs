/*
 * Turns keyboard and drag input into jumps and turns. Arrow keys or WASD jump one cell on key up.
 * A press squashes the player; while held, dragging beyond 35 pixels turns the player toward the
 * drag, and on release a short tap jumps forward while a longer drag jumps one cell along its
 * dominant axis. It also tallies coins collected this run for the summary.
 */
using UnityEngine;

namespace Sybetro
{
	public class PlayerController : MonoBehaviour
	{
		PlayerMovent movent;
		int collectedMoney;
		
		void Awake()
		{
			movent = GetComponent<PlayerMovent>();
		}

		bool isDown;
		Vector3 point;

		void Update()
		{
			// Only one key jump per frame, and a key jump skips drag handling for that frame.
			if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W))
			{
				movent.Jump(Vector3.forward * Grid.CELL_SIZE);
				return;
			}
            else if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S))
			{
				movent.Jump(Vector3.back * Grid.CELL_SIZE);
				return;
			}
            else if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A))
			{
				movent.Jump(Vector3.left * Grid.CELL_SIZE);
				return;
			}
            else if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D))
			{
				movent.Jump(Vector3.right * Grid.CELL_SIZE);
				return;
			}

			if(isDown)
			{
				Vector3 vec = Input.mousePosition - point;
				
				if(vec.magnitude > 35)
				{
					// Screen y maps to world z: a drag of (10, 50) becomes (0, 0, 50), normalized
					// to forward.
					if(Mathf.Abs(vec.x) > Mathf.Abs(vec.y))
					{
						vec.y = 0;
					} else {
						vec.z = vec.y;
						vec.y = 0;
						vec.x = 0;
					}
					vec.Normalize();
					
					// Rotates only when the queue is empty and the facing differs, so holding
					// still queues no repeats.
					if(!movent.isFX && vec != Vector3.zero && transform.forward != vec)
					{
						movent.Rotate(vec);
					}
				}
			}
		}
		
		public void OnPress()
		{
			// Returns early when this component is disabled.
			if(!enabled) return;
			
			isDown = true;
			point = Input.mousePosition;
			movent.Scale(0.75f);
		}
		
		public void OnRelease()
		{
			if(!isDown) return;
			
			isDown = false;
			
			Vector3 vec = Input.mousePosition - point;
				
			// Under 35 pixels counts as a tap and always jumps forward.
			if(vec.magnitude < 35)
			{
				vec = Vector3.forward * Grid.CELL_SIZE;
				movent.Jump(vec);
			}
			else
			{
				if(Mathf.Abs(vec.x) > Mathf.Abs(vec.y))
				{
					vec.y = 0;
				} else {
					vec.z = vec.y;
					vec.y = 0;
					vec.x = 0;
				}
				
				vec.Normalize();
				
				// Unit direction scaled to one cell.
				vec *= Grid.CELL_SIZE;
				movent.Jump(vec);
			}
		}
		
		void OnDead()
		{
			// Sent from Release and PreDead, so the summary gets this run's coin count.
			Ngui.inst.SummaryPanel.collectedMoney = collectedMoney;
		}
		
		/// <summary>
		/// Received by message when a Gold pickup is hit.
		/// </summary>
		void OnCollectedMoney()
		{
			collectedMoney++;
			Ngui.inst.GamePanel.Coins++;
		}
	}
}
