using UnityEngine;

/// <summary>
/// Holds bullet and fire-rate settings. Start and Update are empty, so nothing reads them here.
/// </summary>
public class PlayerAttack : MonoBehaviour {


	int currentFacing;
	public GameObject bulletObject;

	public float shotDelay = 0.1f;
    public float numShots = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
