/*
 * Darkens a renderer's material to a grey at 75% of its red channel.
 */
using UnityEngine;


namespace Sybetro
{
	public class FadeRender : MonoBehaviour
	{	
		void Awake()
		{
			float v = GetComponent<Renderer>().material.color.r * 0.75f;
			GetComponent<Renderer>().material.color = new Color(v, v, v);
		}
	}
}
