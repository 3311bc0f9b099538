using UnityEngine;

/// <summary>
/// On player entry, switches the main camera to FIXED mode aimed at the given CameraTarget.
/// </summary>
public class FixedCameraTrigger : MonoBehaviour
{
    public CameraTarget target; //The target to lock onto

    void Start()
    {
        // With no target the component turns itself off.
        if(target == null)
        {
            enabled = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        PlayerCamera cam = Camera.main.GetComponent<PlayerCamera>();

        // Only an enabled trigger acts; both the Player tag and a PlayerMove component are required.
        if(other.tag == "Player" && enabled)
        {
            if(other.GetComponent<PlayerMove>() != null)
            {
                cam.target = target.transform;
                cam.mode = PlayerCamera.FIXED;
            }
        }
    }
}
