/*
 * Destroys its game object once the attached particle system stops, and removes itself when there
 * is none.
 */
using UnityEngine;

namespace Sybetro
{
	public class AutoDestroyParticleSystem : MonoBehaviour
	{
		ParticleSystem particles;
		
		void Awake()
		{
			particles = GetComponent<ParticleSystem>();
			if(particles == null)
			{
				Destroy(this);
			}
		}
		
		public void LateUpdate()
		{
			if(particles.isStopped)
			{
				Destroy(gameObject);
			}
		}
	}
}
