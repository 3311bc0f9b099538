/*
 * Drives a ground enemy that patrols until it sees the player, then runs at the player and
 * pounces. Each Update first plays any knockback set by Hurt, then checks aggro with a distance
 * test and a raycast. It then either prowls back and forth around spawnPosition or runs the chase
 * cycle: a timed run toward the player, then one to three jumps, each landing before the next. The
 * ActiveUnit's events, wired in Start, trigger knockback and destruction. Leaving aggro range
 * while not jumping ends the chase and recenters the patrol on the current spot.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(ActiveUnit))]
[AddComponentMenu("Game/Enemies/Dog Enemy")]
public class DogEnemy : MonoBehaviour
{
    private Animator animator;
    public float deathAnimationTime = 1.0f;
    public float gravity = 1;
    public float movementSpeed = 5.0f;
    public float jumpHeight = 2.0f;
    public float jumpDistance = 3.0f;
    public float prowlDistance = 5.0f;
    public float aggroDistance = 20.0f;
    /// <summary>
    /// Either 1 or -1; flipped at patrol edges and walls.
    /// </summary>
    private float prowlDirection = 1.0f;
    public float chaseTimer = 5;

    /// <summary>
    /// Time.time when the current chase run ends and the pounces begin.
    /// </summary>
    private float stopChasingTime;
    /// <summary>
    /// Pounces still owed in this chase; set to 1 to 3 when a run ends.
    /// </summary>
    private int jumpsLeft = 0;
    private int chargingDirection = 0;
    private bool jumping = false;
    private bool chasingTarget = false;
    private bool chasingRun = false;
    
    private CharacterController controller;
    private float horizontalVelocity = 0;
    private float verticalVelocity = 0;

    private bool tookDamage = false;
    private float hurtTime = 0.1f;
    private Vector3 spawnPosition;
    private Vector3 destinationPosition;

    private Vector3 hurtMove;
    private float nextAllowedMoveTime;
    private bool cannotBeHurt;

	void Start()
	{
	    animator = GetComponent<Animator>();
	    controller = GetComponent<CharacterController>();
        spawnPosition.Set(transform.position.x, transform.position.y, transform.position.z);
	    GetComponent<ActiveUnit>().OnDeath += Die;
        GetComponent<ActiveUnit>().OnHurt += Hurt;
	}

	void Update ()
	{

        if (Time.time < nextAllowedMoveTime)
        {
            controller.Move(hurtMove * Time.deltaTime);
            return;
        }

        cannotBeHurt = false;

        // find distance to player
        Vector3 playerDistance = new Vector3(
            GameObject.Find("Player").transform.position.x - transform.position.x, 
            GameObject.Find("Player").transform.position.y - transform.position.y, 0);

        // if player is within aggro distance, start chasing
        if (playerDistance.magnitude < aggroDistance && !chasingTarget && !Physics.Raycast(transform.position, 
            playerDistance, Vector3.Magnitude(playerDistance), ~(1 << LayerMask.NameToLayer("Player"))))
        {
            // The ray tests every layer but the player's, so anything between blocks the chase.
            chasingTarget = true;
        }
        

        // if not chasing player, prowl
        if (!chasingTarget)
        {
            //Ran into a wall, turn around
            if ((controller.collisionFlags & CollisionFlags.Sides) != 0)
            {
                prowlDirection *= -1;
                // After a wall hit the patrol center moves prowlDistance ahead in the new
                // direction, so the dog starts at one edge and walks the full span away; e.g. at
                // x=10 turning left with prowlDistance 5 gives a span of 0 to 10.
                spawnPosition.Set(transform.position.x + prowlDirection * prowlDistance, spawnPosition.y,
                    spawnPosition.z);
            }
            else if (transform.position.x > prowlDistance + spawnPosition.x
                || transform.position.x < spawnPosition.x - prowlDistance)
            {
                prowlDirection *= -1;
            }

            // Apply gravity
            if (!controller.isGrounded)
            {
                verticalVelocity -= gravity*Time.deltaTime;
            }
            else
            {
                // A slight downward push keeps the controller touching the floor so isGrounded
                // stays true on the next Move.
                verticalVelocity = -0.001f;
            }

            // Patrol walks at half movementSpeed.
            Vector3 moveSpeed = new Vector3(prowlDirection * movementSpeed * 0.5f, verticalVelocity, 0);
            controller.Move(moveSpeed * Time.deltaTime);
            // A negative x scale goes with moving right, so the sign is the opposite of the travel
            // direction.
            transform.localScale = new Vector3(-prowlDirection, 1.0f, 1.0f);
        }
        // if chasing player, chase
        else
        {

            // if in aggro range, pounce
            if (playerDistance.magnitude < aggroDistance && !jumping)
            {
                // crouch and do stuff
                if (jumpsLeft != 0)
                {
                    // Owed jumps come first, so after a run each landing starts the next pounce
                    // until none remain. Launch speed sqrt(2·jumpHeight·gravity) rises exactly
                    // jumpHeight under this gravity; with 2 and 1 that is 2 units per second.
                    verticalVelocity += Mathf.Sqrt(2*jumpHeight*gravity);

                    // move horizontally to collide with player
                    horizontalVelocity = -1 * jumpDistance * Mathf.Sign(playerDistance.x);
                    jumping = true;
                    // The sign is stored reversed; the airborne branch moves by
                    // -horizontalVelocity, carrying the dog toward the player.
                    Vector3 moveSpeed = new Vector3(horizontalVelocity, verticalVelocity, 0);
                    controller.Move(moveSpeed * Time.deltaTime);
                    transform.localScale = new Vector3(Mathf.Sign(horizontalVelocity), 1.0f, 1.0f);
                    jumpsLeft--;
                }
                else if ((controller.collisionFlags & CollisionFlags.Sides) != 0)
                {
                    // Blocked by a wall mid-chase, the dog jumps without spending an owed jump.
                    verticalVelocity += Mathf.Sqrt(2*jumpHeight*gravity);

                    // move horizontally to collide with player
                    horizontalVelocity = -1 * jumpDistance * Mathf.Sign(playerDistance.x);
                    jumping = true;
                    Vector3 moveSpeed = new Vector3(horizontalVelocity, verticalVelocity, 0);
                    controller.Move(moveSpeed * Time.deltaTime);
                    transform.localScale = new Vector3(Mathf.Sign(horizontalVelocity), 1.0f, 1.0f);
                }
                else if(chasingRun)
                {
                    if (stopChasingTime < Time.time)
                    {
                        // Random.Range on ints excludes the upper bound, so this yields 1, 2 or 3
                        // jumps.
                        jumpsLeft = Random.Range(0, 3) + 1;
                        chasingRun = false;
                    }
                    else
                    {
                        // Runs at full movementSpeed toward the player's x, with a constant
                        // -gravity downward push instead of the accumulated verticalVelocity.
                        Vector3 move = new Vector3(-1 * (Mathf.Sign(transform.position.x - GameObject.Find("Player").transform.position.x) 
                                                                                            *movementSpeed), -gravity, 0);
                        controller.Move(move * Time.deltaTime);
                        transform.localScale = new Vector3(-1 * Mathf.Sign(move.x), 1.0f, 1.0f);
                    }
                }
                else
                {
                    // First chase frame: starts a run lasting chaseTimer seconds.
                    stopChasingTime = Time.time + chaseTimer;
                    chasingRun = true;
                }
            }
            // jump, if no collision, continue to chase
            else if (jumping)
            {
                // if there is a collision, stop
                if (controller.isGrounded)
                {
                    // Landing clears the jump so the next frame can start another pounce or resume
                    // the run cycle.
                    horizontalVelocity = 0;
                    verticalVelocity = -0.001f;
                    jumping = false;
                }
                else
                {
                    verticalVelocity -= gravity * Time.deltaTime;
                }

                Vector3 moveSpeed = new Vector3(-horizontalVelocity, verticalVelocity, 0);
                controller.Move(moveSpeed * Time.deltaTime);
                transform.localScale = new Vector3(Mathf.Sign(horizontalVelocity), 1.0f, 1.0f);
            }
            else
            {
                // Reached only when the player is out of aggro range and no jump is in progress;
                // patrol resumes around the current position.
                chasingTarget = false;
                
                spawnPosition.Set(transform.position.x,
                    transform.position.y, transform.position.z);
   
            }
                
        }

	}
    private void Die()
    {
        Destroy(gameObject);
    }

    void Hurt(int damage)
    {
        // Knockback runs away from the player, 3 units per second sideways with a small lift.
        hurtMove = new Vector3(Mathf.Sign(transform.position.x - GameObject.Find("Player").transform.position.x) * 3, 0.5f, 0);
        // For hurtTime seconds (0.1) Update moves only by hurtMove and skips the AI.
        nextAllowedMoveTime = Time.time + hurtTime;
        cannotBeHurt = true;
    }
}
