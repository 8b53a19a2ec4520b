using System;
using UnityEngine;

namespace JalleLor
{
	public class GenericPlayer : MonoBehaviour
	{
		/// <summary>
		/// Vertical speeds below this magnitude in either direction count as stationary.
		/// </summary>
		private const float StationaryVelocityThreshold = 0.5f;

		protected Transform trans;

		protected Rigidbody2D body;

		private bool isDead;

		public bool IsDescending
		{
			get { return body.velocity.y < 0; }
		}

		public bool IsVerticallyStationary
		{
			get { return System.Math.Abs(body.velocity.y) < StationaryVelocityThreshold; }
		}

		// Keeps the horizontal speed perpendicular to gravity constant 
		protected void EnforceConstantHorizontalSpeed(float speed)
		{
			body.velocity = new Vector2(speed, body.velocity.y);
		}

		protected void Start()
		{
			trans = GetComponent<Transform>();

			body = GetComponent<Rigidbody2D>();

			// The main camera must carry a FollowGameObject component; it is pointed at whichever
			// player starts last.
			Camera.main.GetComponent<FollowGameObject>().Target = gameObject;
		}

		public void Die()
		{
			// A second touch before the scene load does nothing.
			if (isDead)
			{
				return;
			}
			isDead = true;

			GameObject explosionPrefab = Resources.Load<GameObject>("Explosion");
			// The copy is moved to the player; the loaded prefab asset keeps its own position.
			GameObject explosion = GameObject.Instantiate(explosionPrefab);
			explosion.transform.position = new Vector3(transform.position.x, transform.position.y);
			MusicSystem.PlaySoundEffect(SoundEffects.SoundEffectDictionary["Explosion"]);

			// Only the sprite is hidden; the object keeps running so the delayed scene load
			// coroutine survives.
			gameObject.GetComponent<SpriteRenderer>().enabled = false;

            StartCoroutine(GameSceneManager.LoadSceneDelayed("TransmissionBlocked", 1f));
		}
	}
}
