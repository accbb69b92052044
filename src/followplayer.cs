/*
 * On Start, adds its GameObject to the texts list of playeruchet on the object named playercount.
 */
using UnityEngine;

class followplayer : MonoBehaviour {
	void Start () {
	GameObject.Find("playercount").GetComponent<playeruchet>().texts.Add(this.gameObject);
	}
	
	void FixedUpdate () {
	}
}
