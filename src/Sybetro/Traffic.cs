/*
 * Holds an end point and speed for a moving traffic object.
 */
using UnityEngine;

namespace Sybetro
{
	public class Traffic : MonoBehaviour
	{

		public Vector3 end = Vector3.zero;
		public float speed = 10f;



	}
}
