using UnityEngine;

/// <summary>
/// Keeps the object on the z plane it had at Start, so physics can only move it in x and y.
/// </summary>
public class AxisLock : MonoBehaviour {

	// Use this for initialization
    private float zlock;
	void Start () {
        zlock = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
	    
        // Only writes the position back when z has drifted, keeping x and y as they are.
        if(transform.position.z != zlock)
        {
            Vector3 position = new Vector3(transform.position.x, transform.position.y, zlock);
            transform.position = position;
        }

	}
}
