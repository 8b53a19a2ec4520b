/*
 * Runs the courier forward and jumps on the Action button: on each frame with horizontal speed
 * below 1 it adds a 0.25 impulse, and a jump happens only while IsVerticallyStationary holds.
 */
using UnityEngine;

namespace JalleLor
{
    public class CourierPlayer : GenericPlayer
    {
        private const float JumpThrust = 250f;
        private const float HorizontalThrust = 0.25f;
        private const float HorizontalSpeed = 1f;

        public CourierPlayer() { }

        void Start()
        {
            base.Start();
        }

        void Update()
        {
            if (Input.GetButtonDown("Action"))
            {
                Jump();
            }

            if (body.velocity.x < HorizontalSpeed)
            {
                body.AddForce(new Vector2(HorizontalThrust, 0), ForceMode2D.Impulse);
            }
        }

        private void Jump()
        {
            if (IsVerticallyStationary)
            {
                // Clearing vertical speed first makes each jump start from the same state.
                body.velocity = new Vector2(body.velocity.x, 0);

                body.AddForce(new Vector2(0, JumpThrust));
            }
        }
    }
}
