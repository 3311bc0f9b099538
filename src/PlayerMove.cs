using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(ActiveUnit))]

public class PlayerMove : MonoBehaviour {

	public float gravity = 20; // Gravity simulator(?)
	public float groundTargetJumpHeight = 3; // The height of a jump on the ground
	public float wallTargetJumpHeight = 2; // The height of a jump along a wall
	public float moveSpeedModifier = 6; // The speed the player moves horizontally
	public float fireRateGun = 0.2f; // The rate the neophyte gun can be fired
	public float fireRateSword = 0.2f; // The rate the neophyte sword can be used
	public float terminalVelocity = 200; // The maximum vertical speed
	public float wallJumpDelay = 0.2f; // The length of time that has to elapse before another wall jump can occur.
	public GameObject bulletObjectSword; // The bullet object object created when using melee
	public GameObject bulletObjectGun; // The bullet object object created when using ranged weapon or magic
	public float wallJumpPushAway = 4; 
	public float forceWallJump = 0.1f; // How long the hard pushing away force applies after wall jump.
	public float forceDash = 0.1f; // How long the dash force applies.
	public float slideValue = -10; // This is how slowly the player falls along a vertical surface
	public float dashSpeed = 10; // How quickly the player dashes

	private float forceWallJumpTimer; // Used to note the time after wall jumping to apply a hard 'push away' from wall.
	private float forceDashTimer; // Used to note when a dash starts to apply the force.
	private int verticalFacing; // Vertical facing of the player - 1: Up; 0 - Horizontal; -1: Down
	private int horizontalFacing = 1; // Horizontal facing of the player 1: Right; -1: Left
	private int dashDirection; // direction of dash.
	private float nextFireGun; // This notes what time the player can shoot next
	private float nextSwingSword; // Similarly with melee
	private float nextWallJump; // Note what time the player can wall jump next.

	private Animator playerAnimator; // Associates with the Walk and Jump states
	private CharacterController playerController; // The character controller on the player object
	private float verticalVelocity; // The player's current vertical velocity
	private float horizontalVelocity; // The player's current horizontal velocity
	private bool jumpCheck; // Used to check if the player is still holding the jump key
	private bool hitCeilingDetect; // Used to check if the player has hit the roof
	private bool wallJumpThisFrame;
	private bool dashCheck; // Used to check if the player has not currently dashed until reaching the ground again.

	private Vector3 hurtMove;
	private float hurtTime = 0.2f;
	private float nextAllowedMoveTime;

	void Start() {
		playerAnimator = GetComponentInChildren<Animator>();
		playerController = GetComponent<CharacterController>();
		GetComponent<ActiveUnit>().OnDeath += Die;
		GetComponent<ActiveUnit>().OnHurt += Hurt;
	}

	void Update() {
		// While the knockback window from Hurt is open, all input, gravity and facing updates are
		// skipped; the character only drifts along hurtMove.
		if (Time.time < nextAllowedMoveTime){
			playerController.Move(hurtMove * Time.deltaTime);
		}else{
			wallJumpThisFrame = false;
			if(!playerController.isGrounded){
				if((playerController.collisionFlags & CollisionFlags.Sides) != 0){
					Vector3 right = new Vector3(1, 0, 0);
					Vector3 left = new Vector3(-1, 0, 0);
					if(Physics.Raycast(transform.position, right, 2.0f)){
						// jumpCheck stops a held Jump button from repeating wall jumps; it is only
						// cleared once the button is released.
						if(Input.GetButton("Jump") && Time.time > nextWallJump && !jumpCheck){
							wallJumpThisFrame = true;
							jumpCheck = true;
							nextWallJump = Time.time + wallJumpDelay;
							// Launch speed from v² = 2gh, so the jump peaks at
							// wallTargetJumpHeight; with height 2 and gravity 20 this gives
							// sqrt(80), about 8.94.
							verticalVelocity = Mathf.Sqrt(2 * wallTargetJumpHeight * gravity);
							// A wall on the right pushes away to the left. The value is later
							// multiplied by moveSpeedModifier, so 4 * 6 gives 24 units per second.
							horizontalVelocity = -1 * wallJumpPushAway;
							forceWallJumpTimer = Time.time + forceWallJump;
						}else if(verticalVelocity <= 0){
								verticalVelocity = slideValue;
						}
					
					}else if(Physics.Raycast(transform.position, left, 2.0f)){
								if(Input.GetButton("Jump") && Time.time > nextWallJump && !jumpCheck){
									wallJumpThisFrame = true;
									jumpCheck = true;
									nextWallJump = Time.time + wallJumpDelay;
									verticalVelocity = Mathf.Sqrt(2 * wallTargetJumpHeight * gravity);
									horizontalVelocity = wallJumpPushAway;
									forceWallJumpTimer = Time.time + forceWallJump;
								}else if(verticalVelocity <= 0){
										verticalVelocity = slideValue;
								}
							
					}
					if(!Input.GetButton("Jump")){
						jumpCheck = false;
					}
				}

				// hitCeilingDetect makes the ceiling reset happen only on the first frame of
				// contact, so the velocity is not zeroed every frame while touching.
				if((playerController.collisionFlags & CollisionFlags.Above) != 0 && !hitCeilingDetect){
					hitCeilingDetect = true;
					verticalVelocity = -gravity * Time.deltaTime;
				}else{
					if((playerController.collisionFlags & CollisionFlags.Above) == 0){
						hitCeilingDetect = false;
					}

					verticalVelocity -= gravity * Time.deltaTime;

					if(verticalVelocity > terminalVelocity){
						verticalVelocity = terminalVelocity;
					}else if(verticalVelocity < -1 * terminalVelocity){
						verticalVelocity = -1 * terminalVelocity;
					}
				}
			}else {
				hitCeilingDetect = false;
				// A small downward value keeps the controller pressed into the ground so
				// isGrounded stays true on the next Move.
				verticalVelocity = -0.001f;
				dashCheck = false;
				Jump();
			}

			Vector3 movedir;

			// During the wall-jump push, input is ignored and horizontalVelocity is not cleared.
			// This lets the push-away persist for forceWallJump seconds.
			if(Time.time < forceWallJumpTimer){
				movedir = new Vector3(horizontalVelocity * moveSpeedModifier, verticalVelocity, 0);
			}else if(Time.time < forceDashTimer){
				// dashDirection holds 1 or -1 for horizontal dashes and 2 for an upward dash.
				// Gravity is suspended because verticalVelocity is held at 0 or 1 each frame.
				switch(dashDirection){
				case 1:
					horizontalVelocity = 1;
					verticalVelocity = 0;
					break;
				case -1:
					horizontalVelocity = -1;
					verticalVelocity = 0;
					break;
				case 2:
					horizontalVelocity = 0;
					verticalVelocity = 1;
					break;
				default:
					horizontalVelocity = 1;
					verticalVelocity = 0;
					break;
				}
				movedir = new Vector3(horizontalVelocity * dashSpeed,verticalVelocity * dashSpeed, 0);
			}else{
				if(Input.GetAxis("Horizontal") > 0){
				// Input adds a full moveSpeedModifier step on top of any remaining
				// horizontalVelocity; horizontalVelocity is then cleared below, so it counts for
				// one frame only.
				movedir = new Vector3(moveSpeedModifier + horizontalVelocity * moveSpeedModifier, verticalVelocity , 0);
				}else if(Input.GetAxis("Horizontal") < 0){
					movedir = new Vector3(-1 * moveSpeedModifier + horizontalVelocity * moveSpeedModifier , verticalVelocity , 0);
				}else{
					movedir = new Vector3(0, verticalVelocity, 0);
				}
				horizontalVelocity = 0;
				// Facing is left unchanged on a wall-jump frame, so the push-away does not flip
				// the sprite.
				if(movedir.x < 0 && !wallJumpThisFrame){
					horizontalFacing = -1;
				}else if(movedir.x > 0 && !wallJumpThisFrame){
					horizontalFacing = 1;
				}
			}

			if (Input.GetButton ("Fire1") && Time.time > nextSwingSword) {
				// Each attack also delays the other weapon, so melee and ranged share one cooldown
				// of whichever was used last.
				nextSwingSword = Time.time + fireRateSword;
				nextFireGun = Time.time + fireRateSword;
				SwingSword ();
			}else if(Input.GetButton("Fire2") && Time.time > nextFireGun){
				nextFireGun = Time.time + fireRateGun;
				nextSwingSword = Time.time + fireRateGun;
				Shoot();
			}else if(Input.GetButton("Fire3") && !playerController.isGrounded && !dashCheck){
				// A dash with no horizontal movement goes straight up.
				if(movedir.x != 0){
					movedir.Set(horizontalFacing * dashSpeed, 0, 0);
					forceDashTimer = Time.time + forceDash;
					dashDirection = 1 * horizontalFacing;
				}else{
					movedir.Set(0, dashSpeed, 0);
					forceDashTimer = Time.time + forceDash;
					dashDirection = 2;
				}
				dashCheck = true;
			}

			// Speed is normalised, so normal running reads 1 in the animator.
			playerAnimator.SetFloat("Speed", Mathf.Abs(movedir.x/moveSpeedModifier));
			playerAnimator.SetFloat("VerticalVelocity", movedir.y);
			playerAnimator.SetBool("Grounded", playerController.isGrounded);

			playerController.Move(movedir * Time.deltaTime);
			// Flipping the x scale mirrors the model and its child markers, including gunMarker.
			transform.localScale = new Vector3(horizontalFacing, 1, 1);
		}
	}

	void Jump() {
		if(!Input.GetButton("Jump")){
			jumpCheck = false;
		}else if (Input.GetButton("Jump") && !jumpCheck) {
			jumpCheck = true;
				// The same v² = 2gh rule applies: height 3 and gravity 20 give sqrt(120), about
				// 10.95.
				verticalVelocity += Mathf.Sqrt (2 * groundTargetJumpHeight * gravity);
				playerAnimator.SetTrigger("Jump");
		}
	}

	void Shoot(){
		if(playerAnimator != null){
			playerAnimator.SetTrigger ("Shoot");
		}
		if(bulletObjectGun != null){
			GameObject bullet1 = Instantiate(bulletObjectGun, transform.FindChild("gunMarker").position, Quaternion.identity) as GameObject;
			BulletScript bs = bullet1.GetComponent<BulletScript>();
			bs.velocity = new Vector3(10 * horizontalFacing, 0, 0);
			bs.TimeToLive = 3f;
		}
	}

	void SwingSword(){
		if(playerAnimator != null){
			playerAnimator.SetTrigger ("Shoot");
		}
		if(bulletObjectSword != null){
			// The melee hitbox spawns one unit ahead of gunMarker in the facing direction and has
			// zero velocity, so it stays in place for its short lifetime.
			Vector3 swordMarker = new Vector3(transform.FindChild("gunMarker").position.x + 1.0f * horizontalFacing, transform.FindChild("gunMarker").position.y, transform.FindChild("gunMarker").position.z);
			GameObject bullet = Instantiate(bulletObjectSword, swordMarker, transform.rotation) as GameObject;
			BulletScript bs = bullet.GetComponent<BulletScript>();
			bs.velocity = new Vector3(0, 0, 0);
			bs.TimeToLive = 0.5f;
		}
	}

	void Die(){
		Destroy(gameObject);
	}

	void Hurt(int damage){
		// The knockback pushes opposite to facing at 3 units per second with a slight lift, for
		// hurtTime seconds.
		hurtMove = new Vector3(horizontalFacing * -3.0f, 0.5f, 0);
		nextAllowedMoveTime = Time.time + hurtTime;
	}

}
