/*
 * Calls the assigned _phatHien callback whenever an object named PlayerTrigger enters this trigger
 * collider.
 */
using UnityEngine;

public class EnemyCheck : MonoBehaviour
{
	public delegate void PhatHien();
	public PhatHien _phatHien;

	void Start()
	{
	}

	void Update()
	{

	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.name == "PlayerTrigger")
		{
			if(_phatHien!=null)
			{
				_phatHien();
			}
		}
	}

}
