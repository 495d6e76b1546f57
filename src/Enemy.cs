/*
 * Runs one enemy. It patrols at moveSpeed, reversing at Reverse triggers, until its child
 * EnemyCheck reports the player; it then chases along the ground for timeReset seconds, and
 * afterwards stands still, turning around every timeRotate seconds. A Player contact in front, or
 * a call to Attack, sets isAttack, which freezes movement and animation changes until AttackDone.
 * Die counts the kill and stops Update for good.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
	bool isAttack;
	bool isDie;

	public float timeRotate = 3.0f;
	public float moveSpeed = 2.0f;

	public List<GameObject> listGround;
	public bool nonMove;
	public bool moveLeft;
	public GameObject gunPos;

	private Rigidbody2D rigid2D;
	private Animator _animator;

	/// <summary>
	/// Set true by PhatHien and never cleared, so an enemy that has seen the player does not patrol
	/// again.
	/// </summary>
	private bool phatHien;
	private Transform playerTF;
	private float timeSkip = 5.0f;
	private float timeReset = 5.0f;
	private float timeRotateCount = 0.0f;

	private AudioSource _audio;

	void Start()
	{
		listGround = new List<GameObject>();
		rigid2D = GetComponent<Rigidbody2D>();
		_animator = GetComponent<Animator>();

		var enemyCheck = GetComponentInChildren< EnemyCheck >();
		enemyCheck._phatHien = PhatHien;

		playerTF = GameObject.Find("Player").transform;

		// Starting at timeReset makes a nonMove enemy skip the chase and go straight to standing
		// and turning.
		if(nonMove)
		{
			timeSkip = timeReset;
		}
	}

	void Update()
	{
		if(isDie)
		{
			return;
		}

		if(isAttack)
		{
			return;
		}

		if(phatHien || nonMove)
		{
			timeSkip += Time.deltaTime;
			// Example: detection sets timeSkip to 0, so with timeReset 5 the enemy chases for 5
			// seconds, then stands and flips its facing every timeRotate seconds (3 by default).
			if(timeSkip>timeReset)
			{
				timeRotateCount += Time.deltaTime;
				PlayAnimation(EnemyAnimation.Ide);
				if(timeRotateCount>timeRotate)
				{
					timeRotateCount = 0;
					transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
				}
			}
			else
			{
				// Chasing happens only while touching a Ground or Climb object. The target keeps
				// the enemy's own y and z, so it moves horizontally only, at 4 units per second
				// regardless of moveSpeed.
				if (listGround.Count > 0) {
					// follow player
					var target = playerTF.position;
					target.y = transform.position.y;
					target.z = transform.position.z;
					var currentTarget = Vector2.MoveTowards (transform.position, target, 4.0f * Time.deltaTime);
					rigid2D.MovePosition (currentTarget);
					transform.localScale = new Vector3 (currentTarget.x > transform.position.x ? 1 : -1, 1, 1);
					if (Mathf.Abs (currentTarget.x - transform.position.x) < 0.01) {
						PlayAnimation (EnemyAnimation.Ide);
					} else {
						PlayAnimation (EnemyAnimation.Run);
					}
				}
			}
		}
		else
		{
			// check move state
			var moveTarget = new Vector2(moveLeft?-moveSpeed:moveSpeed, rigid2D.velocity.y);
			// Patrol keeps the current vertical speed so gravity still acts.
			Move(moveTarget);
		}
	}

	public void Die()
	{
		if(isDie)
		{
			return;
		}

		// sound
		PlaySound("Enemy_die");

		isDie = true;
		PlayerInfo.Giet ++;

		_animator.SetTrigger("die");

		// showeffect
		GameObject hitEffect = Instantiate(Resources.Load("Prefab/HitEffect") as GameObject);
		hitEffect.transform.position = transform.position;
		// attach
		var aniControl = hitEffect.GetComponent< AnimationControl >();
		// The hit effect destroys itself on the first stage its AnimationControl reports, whatever
		// the number.
		aniControl.aniStage = (stage)=>
		{
			Destroy(hitEffect);
		};
	}

	void Move(Vector2 speed)
	{
		rigid2D.velocity = speed;

		transform.localScale = new Vector3(speed.x>0 ? 1: -1 , 1, 1);
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		string tag = coll.gameObject.tag;
		if(tag=="Ground" || tag=="Climb")
		{
			listGround.Add(coll.gameObject);
		}
	}

	void OnCollisionExit2D(Collision2D coll)
	{
		string tag = coll.gameObject.tag;
		if(tag=="Ground" || tag=="Climb")
		{
			listGround.Remove(coll.gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		string tag = coll.gameObject.tag;
		if(tag=="Reverse")
		{
			moveLeft = !moveLeft;
		}
	}

	void OnTriggerStay2D(Collider2D coll)
	{
		string tag = coll.gameObject.tag;
		// check is zero or positive when the player is ahead of the way the enemy faces: facing -1
		// at x 2 with the player at x 0 gives -1 × -2 = 2.
		float check = transform.localScale.x * (playerTF.position.x - transform.position.x);
		if(tag=="Player" && !PlayerInfo.IsDie && (check>=0) && !isDie)
		{
			PlayAnimation(EnemyAnimation.Hit);
			isAttack = true;
		}
	}

	public void Attack()
	{
		if(!PlayerInfo.IsDie && !isDie)
		{
			PlayAnimation(EnemyAnimation.Hit);
			isAttack = true;
		}
	}

	public void AttackPlayer()
	{
		var player = playerTF.GetComponent< Player >();
		player.Die();
	}

	public void BeginBullet()
	{
		if(!PlayerInfo.IsDie)
		{
			GameObject bullet = Instantiate(Resources.Load("Prefab/Bullet") as GameObject);
			var position =  gunPos.transform.position;
			position.z = -3.0f;
			bullet.transform.position = position;

			var bullet2D = bullet.GetComponent<Bullet>();
			var speed = new Vector2(transform.localScale.x<0?-10:10, 0);
			bullet2D.BeginFly(speed);
		}
	}

	public void AttackDone()
	{
		isAttack = false;
	}

	void PhatHien()
	{
		if(isDie)
		{
			return;
		}

		phatHien = true;
		// Counts every detection, repeats by the same enemy included; GameClear turns this total
		// into the rank.
		PlayerInfo.PhatHien ++;
		timeSkip = 0.0f;
		PlayAnimation(EnemyAnimation.Run);
	}

	/// <summary>
	/// Does nothing during an attack or when the requested state already plays on layer 0, so
	/// per-frame calls do not re-fire the trigger.
	/// </summary>
	void PlayAnimation(EnemyAnimation animation, bool setLast = true)
	{
		// check if in attack stage then return

		if(isAttack)
		{
			return;
		}

		if(IsAnimatorStage(animation))
		{
			return;
		}

		_animator.SetTrigger(AnimatorDefineWithType(animation).parameter);
	}

	private static AnimatorDefine AnimatorDefineWithType(EnemyAnimation type)
	{
		switch(type)
		{
		case EnemyAnimation.Ide:
			return new AnimatorDefine ("Ide", "ide");
		case EnemyAnimation.Walk:
			return new AnimatorDefine ("Walk", "walk");
		case EnemyAnimation.Run:
			return new AnimatorDefine ("Run", "run");
		case EnemyAnimation.Hit:
			return new AnimatorDefine ("Hit", "hit");
		case EnemyAnimation.Die:
			return new AnimatorDefine ("Die", "die");
		}
		return new AnimatorDefine (string.Empty, string.Empty);
	}

	private bool IsAnimatorStage(string name)
	{
		return _animator.GetCurrentAnimatorStateInfo (0).IsName (name);
	}

	private bool IsAnimatorStage(EnemyAnimation type)
	{
		if (IsAnimatorStage (AnimatorDefineWithType (type).name)) {
			return true;
		}

		return false;
	}

	public bool IsDie
	{
		get
		{
			return isDie;
		}
	}

	public void PlaySound(string name)
	{
		if (_audio == null) {
			// Added on the first sound; each call swaps the clip, so a new sound cuts off the one
			// playing.
			_audio = gameObject.AddComponent< AudioSource >();
			_audio.loop = false;
			_audio.playOnAwake = false;
		}

		var clip = Resources.Load< AudioClip >("Sound/" + name);
		_audio.clip = clip;
		_audio.Play ();
	}

}
