/*
 * Moves the main camera each LateUpdate according to mode, which trigger volumes change at
 * runtime. Follow mode keeps the target inside a deadzone box around the camera. The two axis
 * modes follow on one axis while gliding the other toward secondTarget, and fixed mode glides
 * toward target and stops there. The realigning flag, set by triggers, makes the follow modes
 * glide at realignmentSpeed after a switch instead of snapping. The z distance is taken once in
 * Start, so target must be assigned before then.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{

    /// <summary>
    /// Values for mode; any other value makes LateUpdate do nothing.
    /// </summary>
    public const int PLAYER_FOLLOW = 0;
    public const int FIXED = 1;
    public const int XAXIS = 2;
    public const int YAXIS = 3;

    /// <summary>
    /// Half-widths of the box, in world units, that the target may move in before the camera
    /// follows.
    /// </summary>
    public float horizontalDeadzone = 10;
    public float verticalDeadzone = 10;
    /// <summary>
    /// Glide speed in world units per second for realignment and fixed mode.
    /// </summary>
    public float realignmentSpeed = 3;


    //Gameplay stuff
    public Transform target; //First focus game object
    public Transform secondTarget; //Secondary game object, used for setting axis
    public int mode;

    private float startingDistance;
    public bool realigning;

    void Start()
    {
        startingDistance = target.transform.position.z - transform.position.z;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Running in LateUpdate means the target has already moved this frame.
        switch (mode)
        {
            case PLAYER_FOLLOW: PlayerFollowFunc(); break;
            case FIXED: FixedFunc(); break;
            case XAXIS: PlayerFollowLockXAxisFunc(); break;
            case YAXIS: PlayerFollowLockYAxisFunc(); break;
        }
   
    }

    void PlayerFollowFunc()
    {
        Vector2 playerPosition = new Vector2(target.transform.position.x, target.transform.position.y);
        Vector2 cameraPosition = new Vector2(transform.position.x, transform.position.y);

        //Realign the camera
        if(realigning)
        {
            // While realigning, the camera steps toward the target at a constant speed per axis
            // until both offsets are inside the deadzone.
            Vector2 diff = playerPosition - cameraPosition;

            //of we're good, we're good
            if(Mathf.Abs(diff.x) < horizontalDeadzone && Mathf.Abs(diff.y) < verticalDeadzone)
            {
                realigning = false;
                return;
            }

            if(Mathf.Abs(diff.x) > horizontalDeadzone)
            {
                if(diff.x > 0)
                {
                    transform.position += new Vector3(realignmentSpeed * Time.deltaTime, 0);
                }

                if(diff.x < 0)
                {
                    transform.position -= new Vector3(realignmentSpeed * Time.deltaTime, 0);
                }
            
            }

            if(Mathf.Abs(diff.y) > verticalDeadzone)
            {
                if(diff.y > 0)
                {
                    transform.position += new Vector3(0, realignmentSpeed * Time.deltaTime,  0);
                }

                if(diff.y < 0)
                {
                    transform.position -= new Vector3(0, realignmentSpeed * Time.deltaTime,  0);
                }
            }

            // Returning skips the deadzone follow and the z reset for this frame.
            return;
        }


        Vector2 difference = playerPosition - cameraPosition;

        //Camera movement in the X axis
        DeadzoneX(difference.x);

        //Camera movement in Y axis
        DeadzoneY(difference.y);


        // z is set to -startingDistance, which keeps the start distance when the target sits at z
        // 0; e.g. target z 0 and camera z -10 give startingDistance 10 and z -10.
        transform.position = new Vector3(transform.position.x, transform.position.y, -startingDistance);
        //Camera will never move on the Z axis

    }

    /// <summary>
    /// Drags the camera just enough to put the target on the deadzone edge; with horizontalDeadzone
    /// 10 and diff 13 the camera moves 3, leaving the target 10 away.
    /// </summary>
    void DeadzoneX(float diff)
    {
        if(Mathf.Abs(diff) > horizontalDeadzone)
        {
            if(diff > 0)
            {
                transform.position += new Vector3(diff - horizontalDeadzone, 0, 0);
            }
            else
            {
                transform.position += new Vector3(diff +horizontalDeadzone, 0, 0);
            }
        }
    }

    /// <summary>
    /// Same as DeadzoneX for y with verticalDeadzone; e.g. diff -12 and deadzone 10 moves the
    /// camera down 2.
    /// </summary>
    void DeadzoneY(float diff)
    {
        if(Mathf.Abs(diff) > verticalDeadzone)
        {
            if(diff > 0)
            {
                transform.position += new Vector3(0, diff - verticalDeadzone, 0);
            }
            else
            {
                transform.position += new Vector3(0, diff + verticalDeadzone, 0);
            }
        }
    }

    /// <summary>
    /// Follows the target on x through the deadzone while gliding y toward secondTarget; once
    /// realigning ends, y stays where it stopped.
    /// </summary>
    void PlayerFollowLockXAxisFunc()
    {
        Vector2 playerPosition = new Vector2(target.transform.position.x, target.transform.position.y);
        Vector2 cameraPosition = new Vector2(transform.position.x, transform.position.y);
        Vector2 initialDiff = playerPosition - cameraPosition;
        Vector2 diffBetweenSecondTarget = new Vector2(secondTarget.transform.position.x, secondTarget.transform.position.y) - cameraPosition;

        if(realigning)
        {

            // The flag clears when the gap is under one step, but the step below still runs that
            // frame.
            if(Mathf.Abs(diffBetweenSecondTarget.y) < realignmentSpeed*Time.deltaTime)
            {
                realigning = false;
            }

            if(diffBetweenSecondTarget.y > 0)
            {
                transform.position += new Vector3(0, realignmentSpeed * Time.deltaTime);
            }
            else
            {
                transform.position -= new Vector3(0, realignmentSpeed * Time.deltaTime);
            }
        }

        DeadzoneX(initialDiff.x);

        transform.position = new Vector3(transform.position.x, transform.position.y, -startingDistance);
    }


    /// <summary>
    /// Mirror of the x-lock mode: follows the target on y and glides x toward secondTarget.
    /// </summary>
    void PlayerFollowLockYAxisFunc()
    {
        Vector2 playerPosition = new Vector2(target.transform.position.x, target.transform.position.y);
        Vector2 cameraPosition = new Vector2(transform.position.x, transform.position.y);
        Vector2 initialDiff = playerPosition - cameraPosition;
        Vector2 diffBetweenSecondTarget = new Vector2(secondTarget.transform.position.x, secondTarget.transform.position.y) - cameraPosition;

        if (realigning)
        {

            if (Mathf.Abs(diffBetweenSecondTarget.x) < realignmentSpeed * Time.deltaTime)
            {
                realigning = false;
            }

            if (diffBetweenSecondTarget.x > 0)
            {
                transform.position += new Vector3(realignmentSpeed * Time.deltaTime, 0);
            }
            else
            {
                transform.position -= new Vector3(realignmentSpeed * Time.deltaTime, 0);
            }
        }

        DeadzoneY(initialDiff.y);

        transform.position = new Vector3(transform.position.x, transform.position.y, -startingDistance);
    }
    
    /// <summary>
    /// Glides toward target at realignmentSpeed on each axis separately and leaves z untouched;
    /// e.g. speed 3 at 0.02 s per frame moves 0.06 per axis per frame.
    /// </summary>
    void FixedFunc()
    {
        Vector2 targetPosition = new Vector2(target.position.x, target.position.y);
        Vector2 cameraPosition = new Vector2(transform.position.x, transform.position.y);

        Vector2 diffToTarget = targetPosition - cameraPosition;

        // Within one step of the target the camera snaps onto it.
        if(diffToTarget.magnitude < realignmentSpeed*Time.deltaTime)
        {
            transform.position = new Vector3(targetPosition.x, targetPosition.y, transform.position.z);
            return;
        }

        if(diffToTarget.x != 0)
        {
            // An axis within one step snaps and its offset is zeroed, so no extra step is taken on
            // it.
            if(Mathf.Abs(diffToTarget.x) <= realignmentSpeed*Time.deltaTime)
            {
                transform.position = new Vector3(targetPosition.x, 
                                                 transform.position.y, transform.position.z);
                diffToTarget.x = 0;
            }

            if(diffToTarget.x > 0)
            {
                transform.position += new Vector3(realignmentSpeed * Time.deltaTime, 0, 0f);
            }
            else if(diffToTarget.x < 0)
            {
                transform.position -= new Vector3(realignmentSpeed * Time.deltaTime, 0, 0);
            }
        }

        if(diffToTarget.y != 0)
        {
            if(Mathf.Abs(diffToTarget.y) <= realignmentSpeed*Time.deltaTime)
            {
                transform.position = new Vector3(transform.position.x, targetPosition.y, transform.position.z);
                diffToTarget.y = 0;
            }

            if(diffToTarget.y > 0)
            {
                transform.position += new Vector3(0, realignmentSpeed * Time.deltaTime,  0);
            }
            else if(diffToTarget.y < 0)
            {
                transform.position -= new Vector3(0, realignmentSpeed * Time.deltaTime,  0);
            }
        }
    }
        
}
