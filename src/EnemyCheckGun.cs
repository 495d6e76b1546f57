/*
 * Tells the parent Enemy to attack on every physics step that a Player-tagged collider stays
 * inside.
 */
using UnityEngine;

public class EnemyCheckGun : MonoBehaviour
{
	void OnTriggerStay2D(Collider2D coll)
	{
		if(coll.gameObject.tag=="Player")
		{
			var enemy = transform.parent.GetComponent< Enemy >();
			enemy.Attack();
		}
	}

}
