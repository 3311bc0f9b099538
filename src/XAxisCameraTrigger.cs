/*
 * When an object tagged Player with PlayerMove enters, the camera follows it horizontally and
 * glides its height toward this trigger's target.
 */
using UnityEngine;

public class XAxisCameraTrigger : MonoBehaviour
{

    public Transform target; //Y axis lock position

    void OnTriggerEnter(Collider other)
    {

        PlayerCamera cam = Camera.main.GetComponent<PlayerCamera>();

        if(other.tag == "Player")
        {
            if(other.GetComponent<PlayerMove>() != null)
            {
                cam.target = other.transform;
                cam.secondTarget = target;
                cam.mode = PlayerCamera.XAXIS;
                cam.realigning = true;
            }
        }
    }
}
