/*
 * Flies at the given velocity, facing its direction of travel. On touching the Player-tagged
 * object while the player is alive, it plays the explosive animation, stops, and calls Player.Mine
 * with its own position. Remove destroys it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

	public void BeginFly(Vector2 speed)
	{
		var rigid2D = GetComponent<Rigidbody2D>();
		rigid2D.velocity = speed;

		transform.localScale = new Vector3(speed.x > 0 ? 1: -1, 1, 1);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		// gameover
		if(coll.gameObject.tag=="Player" && !PlayerInfo.IsDie)
		{
			GetComponent<Animator>().SetTrigger("explosive");

			var player = GameObject.Find( "Player" ).GetComponent< Player >();
			if(player!=null)
			{
				player.Mine(transform.position);
			}
			var rigid2D = GetComponent<Rigidbody2D>();
			rigid2D.velocity = new Vector2(0, 0);
		}
	}

	public void Remove()
	{
		Destroy(gameObject);
	}

}
