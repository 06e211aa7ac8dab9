/*
 * Spins this object's Transform about the forward axis every frame while a flag is set, and
 * togglePauseRotation flips that flag.
 */
using UnityEngine;

public class CubeRotator : MonoBehaviour {
	
	private Transform cube;			 // cube reference
	public float speed = 15.0f;		 // speed of rotation
	private bool shouldRotate = true; // rotate cube?

	// Use this for initialization
	void Start () {
		cube = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		if (shouldRotate) {
			// Scaling by Time.deltaTime makes speed degrees per second, e.g. 15 at 60 fps turns
			// 0.25 degrees a frame.
			cube.Rotate(Vector3.forward, Time.deltaTime * speed);
		}
	}

	public void togglePauseRotation() {
		Debug.Log("toggle pause");
		shouldRotate = !shouldRotate;
	}
}
