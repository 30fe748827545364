/*
 * Darkens every second instance created by scaling its red channel by 0.95 into gray.
 */
using UnityEngine;

namespace Sybetro
{
	public class BlockRenderFX : MonoBehaviour
	{
		static int count = 0;
		
		void Awake()
		{
			// The counter is shared by all instances, so the 1st, 3rd, 5th... return unchanged.
			if((count ++ % 2) == 0)
				return;
			float c = GetComponent<Renderer>().material.color.r * 0.95f;
			
			GetComponent<Renderer>().material.color = new Color(c, c, c);
		}
	}
}
