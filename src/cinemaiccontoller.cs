/*
 * While the vertical axis is positive, moves the object to aim on each fixed step.
 */
using UnityEngine;

public class cinemaiccontoller : MonoBehaviour {
	
	public Transform aim;

	void Start () {
	
	}
	
	void FixedUpdate () {
		if(Input.GetAxis("Vertical") > 0){

			transform.position = aim.position;
		}
	}
}
