/*
 * Plays a looping menu scene. The player runs to x = 0 and idles, then enemy clones run one after
 * another from the template's position to x = 1. Each arrival destroys the clone that arrived
 * before it, keeps the new one idle and spawns the next.
 */
using UnityEngine;

public class MainMenuAnimation : MonoBehaviour {

	public Transform playerTF;
	public Transform enemyClone;
	public Transform enemyAttack;

	private bool playerMoveDone;
	private bool enemyMove;
	private Transform enemyArrived;


	// Use this for initialization
	void Start () {
		playerTF.GetComponent<Animator> ().SetTrigger ("run");
	}
	
	// Update is called once per frame
	void Update () {
		if (playerMoveDone == false) {
			Vector3 playerNewPos = playerTF.position;
			playerNewPos.x = 0;
			// Moves at 2 units per second, about 0.033 units per frame at 60 fps, without
			// overshooting the target.
			Vector3 newPos = Vector3.MoveTowards(playerTF.position, playerNewPos, 2*Time.deltaTime);
			playerTF.position = newPos;
			if (newPos == playerNewPos) {
				playerMoveDone = true;
				playerTF.GetComponent<Animator>().SetTrigger("ide");
				addNewEnemyAttack();
			}
		}

		if (enemyMove == true) {
			Vector3 enemyAttackPos = enemyAttack.position;
			enemyAttackPos.x = 1;
			Vector3 newPos = Vector3.MoveTowards(enemyAttack.position, enemyAttackPos, 2*Time.deltaTime);
			enemyAttack.position = newPos;
			// When an enemy arrives, a new clone is spawned; the one that arrived stays put until the
			// next one arrives.
			if (newPos == enemyAttackPos) {
				playerMoveDone = true;
				if (enemyArrived != null) {
					Destroy (enemyArrived.gameObject);
				}
				enemyArrived = enemyAttack;
				enemyAttack.GetComponent<Animator>().SetTrigger("ide");
				addNewEnemyAttack();
			}
		}

	}

	void addNewEnemyAttack()
	{
		// Copies take the template's position and parent so each one starts where the template
		// stands.
		enemyAttack = Instantiate (enemyClone);
		enemyAttack.transform.position = enemyClone.transform.position;
		enemyAttack.transform.parent = enemyClone.transform.parent;
		enemyMove = true;
		enemyAttack.GetComponent<Animator> ().SetTrigger ("run");
	}
}
