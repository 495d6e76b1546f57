using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Follows the hero every frame and keeps a list of the enemy trigger colliders inside its area,
/// the targets for AttackEnemy.
/// </summary>
public class PlayerTrigger : MonoBehaviour {
	public List<GameObject> listEnemys;
	public GameObject go;
	private Transform playerTF;
	// Use this for initialization
	void Start () {
		listEnemys = new List<GameObject> ();
		playerTF = GameObject.Find ("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Removes the destroyed enemies: they equal null through Unity's overloaded ==, which
		// List.Remove (null) does not use.
		listEnemys.RemoveAll (e => e == null);
		transform.position = playerTF.position;
		transform.localScale = playerTF.localScale;
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		string tag = coll.gameObject.tag;
		// Only enemy trigger colliders count, so an enemy with more than one collider is not
		// listed twice by its solid body.
		if (tag == "Enemy" && coll.isTrigger) {
			go = coll.gameObject;
			listEnemys.Add (coll.gameObject);
		}
		
	}

	void OnTriggerExit2D(Collider2D coll)
	{
		string tag = coll.gameObject.tag;
		if (tag == "Enemy" && coll.isTrigger) {
			listEnemys.Remove (coll.gameObject);
		}
		
	}

	public List<GameObject> ListEnemys
	{
		get
		{
			return listEnemys;
		}
	}
}
