/*
 * Moves an obstacle left at a fixed speed, removes it once it falls 10 units behind the current
 * player, and kills that player when the player enters its trigger.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	public float speed;
	public Rigidbody2D body;
	
	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		// Set each frame, so any vertical motion from gravity or hits is cleared again.
		body.velocity = new Vector2(-speed, 0);
		// With the player at x 30, the obstacle is removed at x 20 or less.
		if(transform.position.x<=BrineRo.Singleton<JalleLor.PhaseManager>.Instance.CurrentPlayer.transform.position.x-10)
		{
			Destroy(this.gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject==BrineRo.Singleton<JalleLor.PhaseManager>.Instance.CurrentPlayer)
		{
			Debug.Log("COLLIDED WITH PLAYER");
		}
	}
	void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.gameObject==BrineRo.Singleton<JalleLor.PhaseManager>.Instance.CurrentPlayer)
		{
			collision.gameObject.GetComponent<JalleLor.GenericPlayer>().Die();
		}
	}
}
