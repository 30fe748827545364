/*
 * Starts the Gold animation after a random 0 to 5 second delay, so copies start at different
 * times.
 */
using UnityEngine;


namespace Sybetro 
{
	public class GoldAnimation : MonoBehaviour
	{		
		void Start()
		{
			Invoke("StartAnim", UnityEngine.Random.Range(0f, 5f));
		}
		
		void StartAnim()
		{
			Animator animator = GetComponent<Animator>();
			if (animator != null) {
				animator.Play("Gold");
			}
		}
	}
}
