/*
 * Player that drifts right at a fixed speed and flaps upward on each Action press; Start runs the
 * base setup before fetching the animator.
 */
using System;
using UnityEngine;

namespace JalleLor
{
	public class HomingPigeon : GenericPlayer
	{
		private const float VerticalThrust = 250f;

		private const float HorizontalSpeed = 1f;

		private Animator animator;

		private void Start()
		{
            base.Start();
			animator = GetComponent<Animator>();
		}

		private void Update()
		{
			// The bird moves consistently to the right
			EnforceConstantHorizontalSpeed(HorizontalSpeed);

			// Flap wings
			if (Input.GetButtonDown("Action"))
			{
				Jump();
			}
            
		}

		private void Jump()
		{
			// Zeroing vertical speed first makes every flap give the same lift, whether falling or
			// rising.
			body.velocity = new Vector2(body.velocity.x, 0);
			body.AddForce(new Vector2(0, VerticalThrust));
		}
	}
}
