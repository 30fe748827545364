/*
 * Plays a random jump clip on about 8 percent of jumps.
 */
using UnityEngine;

namespace Sybetro
{
	public class CharUniqueSound : MonoBehaviour
	{
		public const int chanceJump = 7;
		
		public AudioClip[] jump;
		
		void OnJump()
		{
			// Values 0 through 7 pass the check below.
			int random = (int)(Random.value * 100);
			if(chanceJump >= random) Sounds.Play(Sounds.GetRandomClip(jump));
		}
	}
}
