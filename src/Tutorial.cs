/*
 * Guides the first jumps. Start shows the tap hint, and OnJump sums normalized jump directions and
 * picks hints from the running position. The component destroys itself once z passes 9, and its
 * OnDestroy then hides the panel.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour 
{
	Vector3 count = Vector3.zero;

	public static Tutorial inst{ get; private set;}

	void Start()
	{
		if(inst != null)
		{
			return;
		}

		inst = this;

		UITutorialHelper.inst.Play("tap");
	}

	void OnDestroy()
	{
		inst = null;
		Ngui.inst.TutorialPanel.Visible = false;
	}


	public static void OnJump(Vector3 dir)
	{
		if(inst != null)
		{

			Ngui.inst.TutorialPanel.Visible = true;

			inst.count += dir.normalized;
			// The exact comparisons hold while jumps are unit axis moves: after four forward
			// jumps, count.z is 4 and the left hint plays.
			if(inst.count.x < -1 && inst.count.z < 7){
				UITutorialHelper.inst.Play("tap");
			}
			if(inst.count.z == 4){
				
				UITutorialHelper.inst.Play("left");
			}

			if(inst.count.z == 7 && inst.count.x < 0){
				
				UITutorialHelper.inst.Play("right");
			}

			if(inst.count.x == 0){
				if(inst.count.z == 8 || inst.count.z == 7){
					UITutorialHelper.inst.Play("tap");
				}
			}

			if(inst.count.z > 9){
				Destroy(inst);
			}
		}
	}




}
