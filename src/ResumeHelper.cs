/*
 * Records a static instance. StartFX plays the window sound and replays every position tween under
 * main from its start.
 */
using UnityEngine;

public class ResumeHelper : MonoBehaviour 
{
	public static ResumeHelper inst{ get; private set; }

	public GameObject main;

	void Start()
	{
		if(inst != null)
		{
			return;
		}
		
		inst = this;

	}

	public void StartFX()
	{

		Sybetro.Sounds.Play(Sybetro.Sounds.inst.WindowFX);
		
		// This includes main itself and, by default, only active children.
		TweenPosition[] tps =  main.GetComponentsInChildren<TweenPosition>();

		for(int i = 0; i < tps.Length; ++i)
		{
			tps[i].ResetToBeginning();
			tps[i].PlayForward();
		}
	}
}
