/*
 * A stationary enemy that repeatedly fires a burst of bullets and then jumps in place. Start
 * launches a coroutine loop: wait initialDelay, fire numShots shots spaced delayBetweenShots
 * apart, wait initialDelay again, jump, then start a fresh loop. FixedUpdate applies gravity
 * through the CharacterController. On death the loop is stopped and the object is destroyed after
 * deathAnimationTime.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/Enemies/Shoot and Jump Enemy")]
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(ActiveUnit))]
public class ShootJumpEnemy : MonoBehaviour
{
    public float numShots = 3;
    public float delayBetweenShots = 0.1f;
    public float initialDelay = 0.4f;
    public float deathAnimationTime = 1.0f;
    public float gravity = 1;
    public float jumpHeight = 3;

    public GameObject bulletObject;
    
    private Animator animator;
    private CharacterController controller;
    private float yVelocity = 0;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        controller = GetComponent<CharacterController>();
        StartCoroutine(ShootJumpLoop());
        GetComponent<ActiveUnit>().OnDeath += Die;
        GetComponent<ActiveUnit>().OnHurt += Hurt;
    }

    void FixedUpdate()
    {

        if (!controller.isGrounded)
        {
            yVelocity -= gravity * Time.fixedDeltaTime;
        }
        Vector2 velocity = new Vector2(0, yVelocity);
        controller.Move(velocity * Time.fixedDeltaTime);
    }

    void Shoot()
    {
        if (animator != null)
            animator.SetTrigger("Shoot");

        if (bulletObject != null)
        {
            GameObject bullet = Instantiate(bulletObject, transform.position, Quaternion.identity) as GameObject;
            // Each bullet lives 5 seconds; its velocity and layer keep the prefab's values.
            bullet.GetComponent<BulletScript>().TimeToLive = 5;
        }
    }
     
    void Jump()
    {
        if (animator != null)
            animator.SetTrigger("Jump");

        // Launch speed sqrt(2·gravity·jumpHeight) peaks at jumpHeight; with 3 and 1 that is about
        // 2.45 units per second.
        yVelocity = Mathf.Sqrt(2*jumpHeight*gravity);
    }

    IEnumerator ShootJumpLoop()
    {
        yield return new WaitForSeconds(initialDelay);
        for (int i = 0; i < numShots; ++i)
        {
            yield return new WaitForSeconds(delayBetweenShots);
            Shoot();
        }

        yield return new WaitForSeconds(initialDelay);
        Jump();
        
        // Each cycle ends by starting a fresh coroutine; the StopAllCoroutines call in Die ends
        // the chain.
        StartCoroutine(ShootJumpLoop());
    }

    void Die()
    {
        StopAllCoroutines();
        StartCoroutine(DieCoroutine());
    }

    IEnumerator DieCoroutine()
    {
        if (animator != null)
            animator.SetTrigger("Death");

        yield return new WaitForSeconds(deathAnimationTime);
        Destroy(gameObject);

    }

    void Hurt(int damage)
    {
    }
}
