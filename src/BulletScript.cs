/*
 * Moves a projectile by its velocity each frame and destroys it when its lifetime ends or it hits
 * something. Trigger contacts on the configured layer damage that object's ActiveUnit, and other
 * bullets are ignored.
 */
using UnityEngine;
using System.Collections;

public class BulletScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    void OnCollisionEnter ( Collision other)
    {
        print("Ahh fucK");
        return;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.GetComponent<BulletScript>() != null)
        {
            return;   
        }

        // A hit on the target layer without an ActiveUnit leaves the bullet alive; any other
        // object whose tag differs from the bullet's destroys it without dealing damage.
        if(other.gameObject.layer == layer)
        {
            ActiveUnit u = other.gameObject.GetComponent<ActiveUnit>();

            if(u == null)
            {
                return;
            }

            u.Hurt(damage);

            Die();
            print("I hit something " + other.gameObject.name);
        }
        else if(other.tag != gameObject.tag)
        {
            print("dead");
            Die();
            print("I didn't hit shit");
	    }
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += velocity * Time.deltaTime;
        if (!coroutineStarted)
        {
            // Runs once per arming: the flag stays set until the TimeToLive setter clears it, so
            // only one countdown is live at a time.
            StartCoroutine(DieAfter(timeToLive));
            coroutineStarted = true;
        }

    }

    /// <summary>
    /// Setting this stops a running timer, and the next Update starts one with the new value.
    /// </summary>
    public float TimeToLive
    {
        set
        {
            StopAllCoroutines();
            coroutineStarted = false;
            timeToLive = value;
        }

        get
        {
            return timeToLive;
        }
    }

    private IEnumerator DieAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Die();   
    }
    private void Die()
    {
        print("Someone blew me up " + gameObject.name);
        Destroy(gameObject);
    }
 
    private float timeToLive;
    private bool coroutineStarted = false;

    public Vector3 velocity = new Vector3(0,0,0);
    public int layer = 8; //Enemy layer
    public int damage = 1;
}
