/*
 * Records the first instance as the static reference and stops its particles if they are assigned.
 */
using UnityEngine;

public class PrizeHelper : MonoBehaviour 
{
	
	public static PrizeHelper inst{ get; private set; }
	
	public ParticleSystem particles;	

	
	void Start()
	{
		if(inst != null)
		{
			return;
		}
		
		inst = this;
		
		if(particles != null)
		{
			particles.Stop();
		}
	}
}
