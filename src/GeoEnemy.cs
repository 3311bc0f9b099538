/*
 * Drives a flying enemy that bobs up and down near its spawn point until it sees the player, then
 * flies toward a point just above the player while in range. Update plays any knockback first,
 * then uses a distance test and a raycast to decide on aggro. Touching an object on layer 9 deals
 * 12 damage to its ActiveUnit, and the enemy's own ActiveUnit events trigger knockback and
 * destruction.
 */
using UnityEngine;

public class GeoEnemy : MonoBehaviour
{
    private bool chasingTarget = false;

    private CharacterController controller;
    private Animator animator;
    /// <summary>
    /// Never changed here, so Hurt always knocks the enemy toward +x.
    /// </summary>
    private int movementDirection = -1;
    public float deathAnimationTime = 2.0f;
    public float movementSpeed = 10.0f;
    public float idleFloatDistance = 1.0f;
    public float aggroDistance = 12.0f;
    
    private int idleDirection = 1;
    private float horizontalVelocity = 0;
    private float verticalVelocity = 0;

    private bool tookDamage = false;
    private float hurtTime = 0.1f;
    private Vector3 spawnPosition;

    private Vector3 hurtMove;
    /// <summary>
    /// Until this time Update only replays hurtMove and skips the AI.
    /// </summary>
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

    // Update is called once per frame
    void Update()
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
            chasingTarget = true;
        }

        // if not chasing player, float
        if (!chasingTarget)
        {
            //Hit a ceiling or floor, turn around
            if ((controller.collisionFlags & CollisionFlags.Above) != 0
                || (controller.collisionFlags & CollisionFlags.Below) != 0)
            {
                // Touching a ceiling or floor reverses the vertical bob.
                idleDirection *= -1;
                spawnPosition.Set(transform.position.x + idleDirection * idleFloatDistance, spawnPosition.y,
                    spawnPosition.z);
            }
            else if (transform.position.y > idleFloatDistance + spawnPosition.y
                || transform.position.y < spawnPosition.y - idleFloatDistance)
            {
                // Otherwise the bob turns around once it drifts more than idleFloatDistance above
                // or below spawnPosition.y.
                idleDirection *= -1;
            }

            // Apply movement
            Vector3 moveSpeed = new Vector3(0, idleDirection * 1.0f, 0);
            // Idle bobbing is a fixed 1 unit per second, independent of movementSpeed.
            controller.Move(moveSpeed * Time.deltaTime);
        }
        // if chasing player, chase
        else if(playerDistance.magnitude < aggroDistance)
        {
            // move toward player until within certain range, update movement animation
            Vector3 moveSpeed = new Vector3(-1 * Mathf.Sign(transform.position.x 
                    - GameObject.Find("Player").transform.position.x) * movementSpeed,
                -1 * Mathf.Sign(transform.position.y - (GameObject.Find("Player").transform.position.y + 
                    1.0f)) * movementSpeed, 0);
            
            // Each axis moves at full movementSpeed by sign alone, aiming 1 unit above the player;
            // diagonal travel is therefore about 1.41 times faster, e.g. about 14.1 units per
            // second at speed 10.
            controller.Move(moveSpeed * Time.deltaTime);
            // A negative x scale goes with moving right.
            transform.localScale = new Vector3(-1 * Mathf.Sign(moveSpeed.x), 1.0f, 1.0f);
        }
        else
        {
            // Out of range: the chase ends and the bob recenters on the current spot.
            chasingTarget = false;

            spawnPosition.Set(transform.position.x,
                transform.position.y, transform.position.z);

        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Layer 9 contacts take a fixed 12 damage on every trigger entry; objects without an
        // ActiveUnit are skipped.
        if (other.gameObject.layer == 9)
            {
                ActiveUnit u = other.gameObject.GetComponent<ActiveUnit>();

                if(u == null)
                {
                    return;
                }

                u.Hurt(12);
                
                print("I hit something " + other.gameObject.name);
            }
        }

    private void Die()
    {
        Destroy(gameObject);
    }

    void Hurt(int damage)
    {
        hurtMove = new Vector3(movementDirection * -3, 0.5f, 0);
        // Knockback lasts hurtTime (0.1 s).
        nextAllowedMoveTime = Time.time + hurtTime;
        cannotBeHurt = true;
    }
}
