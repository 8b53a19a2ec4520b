using System;
using UnityEngine;

namespace JalleLor
{
	public class MessageInBottlePlayer : GenericPlayer
	{
		// How strongly are these bottles pulled in the water?
		private const float BuoyancyThrustScale = 10f;

		// How quickly do bottles descend in the water?
		private const float DescendThrust = 20f;

		// How fast do bottles travel through the air?
		private const float HorizontalSpeedAir = 1f;

		// How fast do bottles travel through the water?
		private const float HorizontalSpeedWater = .25f;

		public float WaterLine = -2f;

		private bool wasInWater = false;

		private void Start()
		{
            base.Start();
		}

		private void Update()
		{
			// Cancel out the gravity so that bottles don't move as fast in water
			body.gravityScale = InWater() ? 0f : 1f;

			// The bottle moves consistently to the right
			EnforceConstantHorizontalSpeed(InWater() ? HorizontalSpeedWater : HorizontalSpeedAir);

			// Calculate and apply buoyancy force of the water
			UpdateBuoyancy();

			// Force bottles down quicker while the player is touching/moving them down
			if (Input.GetButton("Action"))
			{
				Descend();
			}
        }

		private void Descend()
		{
			if (InWater())
			{
				body.AddForce(new Vector2(0f, -DescendThrust));
			}
		}

		private bool InWater()
		{
			return trans.position.y < WaterLine;
		}

		private void UpdateBuoyancy()
		{
			if (InWater())
			{
				// How much is the bottle under the water's surface?
				float depth = WaterLine - trans.position.y;

				// Apply a force upward that matches (and then some) the gravitational force of gravity downward
				float forceMagnitude = -Physics.gravity.y + depth * BuoyancyThrustScale;

				// Add in the buoyant propulsive force
				body.AddForce(new Vector2(0f, forceMagnitude));

				// Make the player stop falling unrealistically quick inside the water 
				if (body.velocity.y < -3f && !Input.GetButton("Action"))
				{
					// Applied each frame, so damping strength depends on frame rate.
					body.velocity = new Vector2(body.velocity.x, body.velocity.y * 0.9f);
				}

				// Dramatic splash enter the water
				if (!wasInWater)
				{
					// Splash only on the first in-water frame and only for hard entries faster
					// than 7 downward.
					if (body.velocity.y < -7f)
					{
						GameObject splashPrefab = Resources.Load<GameObject>("Splash");
						GameObject splash = GameObject.Instantiate(splashPrefab);
						splash.transform.position = new Vector3(transform.position.x, WaterLine + 0.65f);
					}
				}

				// Tracks the previous frame so the splash fires once per entry.
				wasInWater = true;
			}
			else
			{
				wasInWater = false;
			}
		}
	}
}
