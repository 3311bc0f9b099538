/*
 * When an object tagged Player with a PlayerMove component enters, the main camera switches to
 * following it and glides back into place.
 */
using UnityEngine;

public class PlayerFollowCameraTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        PlayerCamera cam = Camera.main.GetComponent<PlayerCamera>();

        if(other.tag == "Player")
        {
            if(other.GetComponent<PlayerMove>() != null)
            {
                cam.target = other.transform;
                cam.mode = PlayerCamera.PLAYER_FOLLOW;
                cam.realigning = true;
            }
        }
            
    }
}
