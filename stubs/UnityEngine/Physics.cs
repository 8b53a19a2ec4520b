// Stand-in for the Unity engine: 2D bodies, box overlaps of polygon colliders and their messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		private static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// Moves the bodies, sends the enter messages of new overlaps and pushes bodies out of solid colliders.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				body.velocity = body.velocity + (body.force + (Vector2)gravity * body.gravityScale) * dt;
				body.force = new Vector2(0f, 0f);
				body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
			}
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.points.Length > 0).ToArray();
			var touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
					if (bodyA == null && bodyB == null || !Overlap(a, b, out float overlapX, out float overlapY))
					{
						continue;
					}
					touching.Add((a, b));
					if (!overlapping.Contains((a, b)))
					{
						Enter(a, b);
						Enter(b, a);
					}
					if (!a.isTrigger && !b.isTrigger && (bodyA == null || bodyB == null))
					{
						PushOut(bodyA != null ? a : b, bodyA != null ? b : a, overlapX, overlapY);
					}
				}
			}
			overlapping = touching;
		}

		private static bool Overlap(Collider2D a, Collider2D b, out float overlapX, out float overlapY)
		{
			float[] boxA = a.Box(), boxB = b.Box();
			overlapX = Math.Min(boxA[2] - boxB[0], boxB[2] - boxA[0]);
			overlapY = Math.Min(boxA[3] - boxB[1], boxB[3] - boxA[1]);
			return overlapX > 0 && overlapY > 0;
		}

		private static void Enter(Collider2D self, Collider2D other)
		{
			foreach (Component component in self.gameObject.components.ToList())
			{
				if (self.isTrigger || other.isTrigger)
				{
					Host.Send(component, "OnTriggerEnter2D", other);
				}
				else
				{
					Host.Send(component, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
				}
			}
		}

		/// <summary>
		/// Pushes the body out along the shallower axis and clears its velocity on that axis.
		/// </summary>
		private static void PushOut(Collider2D moving, Collider2D solid, float overlapX, float overlapY)
		{
			float[] box = moving.Box(), solidBox = solid.Box();
			Rigidbody2D body = moving.GetComponent<Rigidbody2D>();
			Vector3 p = moving.transform.position;
			if (overlapY <= overlapX)
			{
				float push = box[1] + box[3] > solidBox[1] + solidBox[3] ? overlapY : -overlapY;
				moving.transform.position = new Vector3(p.x, p.y + push, p.z);
				body.velocity = new Vector2(body.velocity.x, 0f);
			}
			else
			{
				float push = box[0] + box[2] > solidBox[0] + solidBox[2] ? overlapX : -overlapX;
				moving.transform.position = new Vector3(p.x + push, p.y, p.z);
				body.velocity = new Vector2(0f, body.velocity.y);
			}
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		public float gravityScale = 1f;

		internal Vector2 force;

		/// <summary>
		/// A force is applied as force * dt in the next step (mass 1); an impulse changes velocity at once.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse)
			{
				velocity = velocity + force;
			}
			else
			{
				this.force = this.force + force;
			}
		}
	}

	public class Collider2D : Component
	{
		public bool isTrigger;

		internal Vector2[] points = new Vector2[0];

		/// <summary>
		/// The bounds of the points at the object's position: min x, min y, max x, max y.
		/// </summary>
		internal float[] Box()
		{
			Vector3 p = transform.position;
			return new[] { points.Min(v => v.x) + p.x, points.Min(v => v.y) + p.y, points.Max(v => v.x) + p.x, points.Max(v => v.y) + p.y };
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] GetPath(int index)
		{
			return points;
		}

		public void SetPath(int index, Vector2[] path)
		{
			points = path;
		}
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}
}
