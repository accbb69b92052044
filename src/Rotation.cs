/*
 * Rotates the object by the given degrees about its local axes each fixed step.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {

	public float speedx;

	public float speedy;

	public float speedz;

	void Start () {

	}

	void FixedUpdate () {
		transform.Rotate(speedx,speedy, speedz);
	}
}
