using UnityEngine;

public class Rotate : MonoBehaviour {

	private Vector3 angle;

	// Use this for initialization
	void Start ()
	{
		angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Turns about Y at 100 degrees per second whatever the frame rate; the angle is kept
		// locally rather than read back from eulerAngles.
		angle.y += Time.deltaTime * 100;
		transform.eulerAngles = angle;
	}
}
