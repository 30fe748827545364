/*
 * Declares an empty component that exposes only a constant chance value of 10.
 */
using UnityEngine;

namespace Sybetro
{
    public class BonusSpawner : MonoBehaviour
    {
	    public const int CHANCE = 10;
    }
}
