using UnityEngine;

/// <summary>
/// Enemy component with empty Start and Update, so it has no behaviour yet.
/// </summary>
public class MineEnemy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
