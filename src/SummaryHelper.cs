using UnityEngine;

public class SummaryHelper : MonoBehaviour 
{
	public static SummaryHelper inst{ get; private set; }
	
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
		
		TweenPosition[] tps =  main.GetComponentsInChildren<TweenPosition>();
		
		// Each tween is reset before playing so repeated calls replay the full slide.
		for(int i = 0; i < tps.Length; ++i)
		{
			tps[i].ResetToBeginning();
			tps[i].PlayForward();
		}
	}
}
