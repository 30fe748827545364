/*
 * Ends the run when the player's x leaves the range -8 to 80.
 */
using UnityEngine;

namespace Sybetro
{
    public class CheckBordersGame : MonoBehaviour
    {
        private float left = -8;
        private float right = 80;

        void Update()
        {
            if (transform.position.x < left || transform.position.x > right)
            {
                // Release destroys this component, so the call is made once.
                GetComponent<PlayerMovent>().LeftBorder();
            }
        }
    }
}
