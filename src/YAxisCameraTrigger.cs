/*
 * When an object tagged Player with PlayerMove enters, the camera follows it vertically and glides
 * sideways toward this trigger's target.
 */
using UnityEngine;

public class YAxisCameraTrigger : MonoBehaviour
{

    public Transform target; //X axis lock position

    void OnTriggerEnter(Collider other)
    {

        PlayerCamera cam = Camera.main.GetComponent<PlayerCamera>();

        if(other.tag == "Player")
        {
            if(other.GetComponent<PlayerMove>() != null)
            {
                cam.target = other.transform;
                cam.secondTarget = target;
                cam.mode = PlayerCamera.YAXIS;
                cam.realigning = true;
            }
        }
    }
}
