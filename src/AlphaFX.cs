/*
 * Blinks the child mesh renderer for three seconds, then removes itself and restores renderer and
 * box collider.
 */
using UnityEngine;

public class AlphaFX : MonoBehaviour
{
    MeshRenderer render;
    float timer;
    float alpha = 1;
    float time = 3;
    
	void Start()
	{
		render = GetComponentInChildren<MeshRenderer>();
	}
	
	void Update()
	{
		timer += Time.deltaTime;
		
		// PingPong over timer*5 repeats every 0.4 s, so the renderer shows in about half of each
		// cycle.
		alpha = Mathf.PingPong(timer * 5, 1);
		
		render.enabled = alpha > 0.5f;
		
		if(timer >= time)
		{
			// Destroy is deferred to frame end, so the restoring lines below still run.
			Destroy(this);
			if(render) render.enabled = true;
			if(GetComponent<BoxCollider>()) GetComponent<BoxCollider>().enabled = true;
		}
	}
}
