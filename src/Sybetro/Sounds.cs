/*
 * Holds audio clips and plays them through this object's AudioSource, which Start caches along
 * with the static instance. Each static property returns a random clip from its array, or null
 * when the array is empty. Play skips null, so an empty array plays nothing. Every static member
 * reads inst, so Start must run first.
 */
using UnityEngine;

namespace Sybetro
{
	public class Sounds : MonoBehaviour
	{

		public static Sounds inst { get; private set; }

		public AudioClip WindowFX;
		public AudioClip FollyRoad;
		public AudioClip[] Jump;
		public AudioClip[] Coins;
		public AudioClip[] Log;
		public AudioClip[] Water;
		public AudioClip[] Impact;
		public AudioClip[] FloatingGrass;
		public AudioClip[] TrainCrossingRing;

		AudioSource audioSource;

		// Use this for initialization
		void Start()
		{
			inst = this;
			audioSource = GetComponent<AudioSource>();
		}

		public static AudioClip GetRandomClip(AudioClip[] clips)
		{

			int count = clips.Length;

			if (count > 0)
			{
				// Range with integer bounds excludes count, so the index runs from 0 to count-1.
				return clips[Random.Range(0, count)];
			}

			return null;
		}


		public static void Play(AudioClip clip)
		{
			if (clip != null)
				inst.audioSource.PlayOneShot(clip);
		}

		public static AudioClip jump
		{
			get
			{
				return GetRandomClip(inst.Jump);
			}
		}

		public static AudioClip coins
		{
			get
			{
				return GetRandomClip(inst.Coins);
			}
		}

		public static AudioClip log
		{
			get
			{
				return GetRandomClip(inst.Log);
			}
		}

		public static AudioClip water
		{
			get
			{
				return GetRandomClip(inst.Water);
			}
		}

		public static AudioClip impact
		{
			get
			{
				return GetRandomClip(inst.Impact);
			}
		}

		public static AudioClip floatingGrass
		{
			get
			{
				return GetRandomClip(inst.FloatingGrass);
			}
		}

		public static AudioClip trainCrossingRing
		{
			get
			{
				return GetRandomClip(inst.TrainCrossingRing);
			}
		}

	}

}
