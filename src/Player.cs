/*
 * Runs the hero as a state machine held in stage. Collisions set Ground, GroundDown or Climb, and
 * jump and down input move it into Jump, SideClimb, SideJump or ClimbJump. Keyboard input is read
 * in Update, while on-screen buttons reach the same branches through Action, which Start registers
 * with Control. Setting PlayerInfo.IsDie in Die freezes both paths.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Ground means resting on a Ground-tagged object and GroundDown on a Climb-tagged one; Climb means
/// touching either kind with the object above the player. The other values are airborne states.
/// </summary>
public enum PlayerStage
{
	Ground = 0,
	GroundDown,
	Climb,
	SideClimb,
	SideJump,
	Jump,
	ClimbJump
}

enum PlayerAnimation
{
	Ide = 0,
	Run,
	Hit,
	SideClimb,
	Jump,
	ClimbIde,
	Climb,
	Die,
}



public class Player : MonoBehaviour {
	private PlayerTrigger playerTriggerSC;

	/// <summary>
	/// Down disables bottomBox to drop through a floor, or topBox to let go of a surface above.
	/// OnCollisionEnter2D re-enables bottomBox on the next contact above and topBox on the next
	/// landing.
	/// </summary>
	public BoxCollider2D bottomBox;
	public BoxCollider2D topBox;
	private bool isAttack;
	private Rigidbody2D rigid2D;

	private Animator _animator;

	public PlayerStage stage;
	public GameObject sideClimbConnect;

	private AudioSource _audio;
	
	/// <summary>
	/// Input only picks a sign, so an axis value of 0.3 still moves at the full 4 units per second.
	/// </summary>
	private float speedPower = 4;
	private float jumpPower = 8;

	static private Player _sharedPlayer = null;
	// Use this for initialization
	void Start () {
		_sharedPlayer = this;
		playerTriggerSC = GameObject.Find ("PlayerTrigger").GetComponent<PlayerTrigger> ();
		stage = PlayerStage.Ground;
		_animator = GetComponent<Animator> ();
		rigid2D = GetComponent<Rigidbody2D> ();

		GameObject go = GameObject.Find ("Control");
		// The setter replaces any earlier handler, so only this Player gets on-screen actions.
		go.GetComponent<Control> ().Action = Action;
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerInfo.IsDie) {
			return;
		}
		float x = Input.GetAxis ("Horizontal");

		// On Android and iOS the Control buttons override the axis with -1, 0 or 1.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Control.Direction == Control.PDirectory.Left) {
				x = -1;
			} else if (Control.Direction == Control.PDirectory.Right) {
				x = 1;
			} else {
				x = 0;
			}
		}

		if (x != 0) {
			// Pressing a direction during a ground attack halts the player, vertical speed
			// included.
			if (isAttack && (stage == PlayerStage.Ground || stage == PlayerStage.GroundDown)) {
				rigid2D.velocity = new Vector2 (0, 0);
			} else {
				Move (new Vector2 (x < 0 ? -speedPower : speedPower, rigid2D.velocity.y));
			}
			 
		} else {
			if (stage == PlayerStage.Ground || stage == PlayerStage.Climb || stage == PlayerStage.GroundDown) {
				Move (new Vector2 (0, rigid2D.velocity.y));
			}

		}


		// Jump first tries a side climb toward a touched Side object. Otherwise Climb pushes off
		// upward at 8.6 into ClimbJump, and Jump itself acts only on Ground or GroundDown.
		if (Input.GetButtonDown ("Jump")) {
			if (canSide (x) && !isAttack) {
				Side ();
			} else {
				if (stage == PlayerStage.Climb) {
					PlayAnimation (PlayerAnimation.Jump);
					stage = PlayerStage.ClimbJump;
					rigid2D.velocity = new Vector2 (0, 8.6f);
				} else {
					Jump (new Vector2 (rigid2D.velocity.x, jumpPower));
				}
			}

		} 
		if (Input.GetButtonDown ("Attack")) {
			if (stage != PlayerStage.Climb && stage != PlayerStage.SideClimb) {
				Attack ();
			}
			
		}
		// While the Side object is touched and input is zero or points toward it, the player rises
		// at 4 per second; once contact ends, it leaps up at 8 into SideJump.
		if (stage == PlayerStage.SideClimb) {
			if (sideClimbConnect != null) {
				if (x * (sideClimbConnect.transform.position.x - transform.position.x) < 0) {
					Jump (new Vector2 (rigid2D.velocity.x, jumpPower));
				} else {
					rigid2D.velocity = new Vector2 (0, 4);
				}
			} else {
				PlayAnimation (PlayerAnimation.Jump);
				stage = PlayerStage.SideJump;
				
				float speedX = (x == 0 ? 0 : (x < 0 ? -speedPower : speedPower));
				rigid2D.velocity = new Vector2 (speedX, 4 * 2);
			}
		}
		if (stage == PlayerStage.SideJump) {
			float speedX = (x == 0 ? 0 : (x < 0 ? -speedPower : speedPower));
			rigid2D.velocity = new Vector2 (speedX, rigid2D.velocity.y);
		}
		// Both drops zero the speed and enter ClimbJump, where Move does nothing until a collision
		// sets a new stage.
		if (Input.GetButtonDown ("Down")) {
			if (stage == PlayerStage.GroundDown) {
				rigid2D.velocity = new Vector2 (0, 0);
				stage = PlayerStage.ClimbJump;
				PlayAnimation (PlayerAnimation.Jump);
				bottomBox.enabled = false;
			} else if (stage == PlayerStage.Climb) {
				rigid2D.velocity = new Vector2 (0, 0);
				stage = PlayerStage.ClimbJump;
				PlayAnimation (PlayerAnimation.Jump);
				topBox.enabled = false;
			}
			
		}

		float y = transform.position.y;
		// Falling 10 units past the bottom edge of the view kills the player: with the camera at y
		// 0 and orthographic size 5, that means below y -15.
		if (y < Camera.main.transform.position.y - Common.ScreenSize.y - 10) {
			Die ();
		}
	}


	/// <summary>
	/// Mirrors the button part of Update for the on-screen Control; x comes from Control.Direction
	/// only.
	/// </summary>
	private	void Action(Control.ActionType type)
	{
		if (PlayerInfo.IsDie) {
			return;
		}
		float x = 0;
		if (Control.Direction == Control.PDirectory.Left) {
			x = -1;
		} else if (Control.Direction == Control.PDirectory.Right) {
			x = 1;
		} else {
			x = 0;
		}

		if (type == Control.ActionType.Jump) {
			if (canSide (x) && !isAttack) {
				Side ();
			} else {
				if (stage == PlayerStage.Climb) {
					PlayAnimation (PlayerAnimation.Jump);
					stage = PlayerStage.ClimbJump;
					rigid2D.velocity = new Vector2 (0, 8.6f);
				} else {
					Jump (new Vector2 (rigid2D.velocity.x, jumpPower));
				}
			}
			
		} 
		if (type == Control.ActionType.Attack) {
			if (stage != PlayerStage.Climb && stage != PlayerStage.SideClimb) {
				Attack ();
			}
			
		}
		if (type == Control.ActionType.Down) {
			if (stage == PlayerStage.GroundDown) {
				rigid2D.velocity = new Vector2 (0, 0);
				stage = PlayerStage.ClimbJump;
				PlayAnimation (PlayerAnimation.Jump);
				bottomBox.enabled = false;
			} else if (stage == PlayerStage.Climb) {
				rigid2D.velocity = new Vector2 (0, 0);
				stage = PlayerStage.ClimbJump;
				PlayAnimation (PlayerAnimation.Jump);
				topBox.enabled = false;
			}
			
		}
	}

	/// <summary>
	/// ClimbJump ignores the call, Jump keeps the Jump animation, and SideClimb or SideJump get the
	/// velocity but no animation change. Facing flips only for nonzero x, so stopping keeps the
	/// last direction.
	/// </summary>
	void Move(Vector2 speed)
	{
		if (stage == PlayerStage.ClimbJump) {
			return;
		}
		rigid2D.velocity = speed;
		if (speed.x != 0) {
			transform.localScale = new Vector3 (speed.x < 0?-1:1, 1, 1);
		}

		if (stage == PlayerStage.Jump) {
			PlayAnimation (PlayerAnimation.Jump);
			return;
		}

		if (speed.x == 0) {
			if (stage == PlayerStage.Ground || stage == PlayerStage.GroundDown) {
				PlayAnimation (PlayerAnimation.Ide);
			} else if (stage == PlayerStage.Climb) {
				PlayAnimation (PlayerAnimation.ClimbIde);
			}
		} else {
			if (stage == PlayerStage.Ground || stage == PlayerStage.GroundDown) {
				PlayAnimation (PlayerAnimation.Run);
			} else if (stage == PlayerStage.Climb) {
				PlayAnimation(PlayerAnimation.Climb);
			}
		}
	}

	void Jump(Vector2 speed)
	{
		if (stage != PlayerStage.Ground && stage != PlayerStage.GroundDown) {
			return;
		} 
		stage = PlayerStage.Jump;
		PlayAnimation (PlayerAnimation.Jump);
		rigid2D.velocity = speed;
	}

	void Side()
	{
		stage = PlayerStage.SideClimb;
		PlayAnimation (PlayerAnimation.SideClimb);
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		string tag = coll.gameObject.tag;
		if (tag == "Climb" || tag == "Ground") {
			// Contacts change stage only while rigid2D.velocity.y is under 0.01; whether the
			// object's position is above or below the player's picks Climb or a ground stage.
			if (rigid2D.velocity.y < 0.01f) {
				GameObject go = coll.gameObject;
				if (go.transform.position.y > transform.position.y) {
					stage = PlayerStage.Climb;
					bottomBox.enabled = true;
				} else {
					if (tag == "Climb") {
						stage = PlayerStage.GroundDown;
					} else {
						stage = PlayerStage.Ground;
					}
					topBox.enabled = true;
					
				}
			}
			
		} 

		if (tag == "Side") {
		
			sideClimbConnect = coll.gameObject;
		}
	}

	void OnCollisionExit2D(Collision2D coll)
	{
		string tag = coll.gameObject.tag;
		if (tag == "Side") {
			
			sideClimbConnect = null;
		}
	}

	void Attack()
	{
		if (PlayerInfo.IsDie) {
			return;
		}
		if (isAttack) {
			return;
		}
		// The hit trigger is set directly because PlayAnimation refuses everything while isAttack
		// is true, which also keeps movement animations from cutting the attack short until
		// AttackDone.
		isAttack = true;
		_animator.SetTrigger ("hit");
	}

	public void AttackDone()
	{
		isAttack = false;
	}

	public void AttackEnemy()
	{
		foreach(GameObject e in playerTriggerSC.ListEnemys)
		{
			e.GetComponent<Enemy>().Die();
		}
	}

	public void Die()
	{
		if (PlayerInfo.IsDie) {
			return;
		}

		PlayerInfo.IsDie = true;
		PlaySound ("Hero_die");
		// Set directly, bypassing PlayAnimation, so the die animation starts even mid-attack.
		_animator.SetTrigger (AnimatorDefineWithType (PlayerAnimation.Die).parameter);
		StartCoroutine (ShowGameOver (1));
	}

	IEnumerator ShowGameOver(float delay)
	{
		yield return new WaitForSeconds (delay);
		GamePlayControl.ShowGameOver = true;
	}

	void PlayAnimation(PlayerAnimation animation, bool setLast = true)
	{
		if (isAttack) {
			return;
		}

		if (IsAnimatorStage (animation)) {
			return;
		}

		_animator.SetTrigger (AnimatorDefineWithType (animation).parameter);
	}

	static AnimatorDefine AnimatorDefineWithType(PlayerAnimation type)
	{
		switch (type) {
		case PlayerAnimation.Ide:
			return new AnimatorDefine ("Ide", "ide");
		case PlayerAnimation.Run:
			return new AnimatorDefine ("Run", "run");
		case PlayerAnimation.Climb:
			return new AnimatorDefine ("Climb", "climb");
		case PlayerAnimation.ClimbIde:
			return new AnimatorDefine ("ClimbIde", "climbide");
		case PlayerAnimation.Jump:
			return new AnimatorDefine ("Jump", "jump");
		case PlayerAnimation.SideClimb:
			return new AnimatorDefine ("SideClimb", "slide_climb");
		case PlayerAnimation.Die:
			return new AnimatorDefine ("Die", "die");

		default:
			return new AnimatorDefine (string.Empty, string.Empty);
			
		}
	}

	private bool IsAnimatorStage(string name)
	{
		return _animator.GetCurrentAnimatorStateInfo (0).IsName (name);
	}

	private bool IsAnimatorStage (PlayerAnimation type)
	{
		AnimatorDefine define = AnimatorDefineWithType (type);
		if (IsAnimatorStage(define.name)) {
			return true;
		} else {
			return false;
		}
		
	}

	private bool canSide(float x)
	{
		if (sideClimbConnect != null) {
			// True when input points toward the Side object: with the object at x 3, the player at
			// x 1 and input 1, the product is 2 > 0. Zero input never qualifies.
			if (x * (sideClimbConnect.transform.position.x - transform.position.x) > 0) {
				return true;
			}
		}
		return false;
	}

	public void Mine(Vector2 pos)
	{
		Die ();
		
		// Knockback away from the hit point: a bullet at x 5 and the player at x 3 give -4,
		// pushing left, plus 4 upward. Update no longer overwrites this velocity because IsDie is
		// now set.
		rigid2D.velocity = new Vector2 (pos.x<transform.position.x?4:-4, 4);
	}

	public void PlaySound(string name)
	{

		if (_audio == null) {
			_audio = gameObject.AddComponent<AudioSource> ();
			_audio.loop = false;
			_audio.playOnAwake = false;
		}

		AudioClip sound = Resources.Load<AudioClip> ("Sound/"+name);
		_audio.clip = sound;
		_audio.Play ();
	}

	public bool IsClimb
	{
		get
		{
			return stage == PlayerStage.Climb;
		}
	}

	static public Player Instance
	{
		get
		{
			return _sharedPlayer;
		}
	}

	/// <summary>
	/// Grip calls this when its bar empties; from Climb it releases the player as the Down button
	/// would.
	/// </summary>
	public void ActionDown()
	{
		Action (Control.ActionType.Down);
	}
}
