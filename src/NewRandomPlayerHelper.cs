/*
 * Shows a newly obtained player model. ShowPlayer resets the holder and instantiates the model for
 * the given id as its child. It then plays the reveal animation, marks the random panel as bought
 * and restarts the particles.
 */
using UnityEngine;
using Sybetro;

public class NewRandomPlayerHelper : MonoBehaviour 
{

	public static NewRandomPlayerHelper inst{ get; private set; }

	public ParticleSystem particles;

	void Awake()
	{
		// A second instance leaves the static reference unchanged and does not stop its own
		// particles.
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

	public void ResetPlayer()
	{

		GetComponent<Animator>().Play("Empty");
		transform.localPosition =  new Vector3(0, 0, -100);
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;

		if(transform.childCount > 0)
		{
			// Destroy is deferred to the end of the frame, so the new model that ShowPlayer adds
			// afterwards becomes a later child.
			Destroy(transform.GetChild(0).gameObject);
		}

	}

	public void ShowPlayer(int id)
	{
		ResetPlayer();

		GameObject go = GameObject.Instantiate(GameLogic.inst.GetPlayerByID(id).go) as GameObject;
		go.transform.parent = transform;
		go.transform.position = transform.position;
		go.transform.rotation = Quaternion.Euler(10f, -225f, -10f);
	
		go.transform.localScale = Vector3.one * 18;
		go.transform.localPosition = Vector3.zero;
		GetComponent<Animator>().Play("NewPlayer");

		Ngui.inst.RandomPanel.IsBuy = true;

		if(particles != null)
		{
			particles.Stop();
			particles.Play();
		}


	}
}
