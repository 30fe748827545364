/*
 * OnSpawn plays the Close animation and the sound if present, then plays Open three seconds later
 * through Invoke.
 */
using UnityEngine;

namespace Sybetro
{
	public class TrainSignal : MonoBehaviour
	{

		Animator animator;
		AudioSource audioSource;

		void Awake()
		{
			animator = GetComponent<Animator>();
			audioSource = GetComponent<AudioSource>();
		}

		void Open()
		{
			animator.Play("Open");
		}

		void OnSpawn()
		{


			animator.Play("Close");
			Invoke("Open", 3);

			if(audioSource != null) audioSource.Play();

		}

	}
}
