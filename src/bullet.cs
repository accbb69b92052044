using UnityEngine;

/// <summary>
/// Pushes forward once, then removes itself after 250 steps or on its first hit.
/// </summary>
public class bullet : MonoBehaviour {

	private int time;

	private int maxtime = 250;

	private int hits = 3;

	// Use this for initialization

	void Start () {

		// The force is applied once, in local space along forward.
		rigidbody.AddRelativeForce(0,0,700);
	}

	void OnCollisionEnter(Collision collision) {
		hits--;
		// Takes one hp from the hit object where it has health.
		if (collision.gameObject.GetComponent<health>() != null) collision.gameObject.GetComponent<health>().hp -= 1;
		Destroy(gameObject);
	}

	void FixedUpdate () {

		time ++;

		if(time > maxtime) Destroy(gameObject);

		if(hits <= 0) Destroy(gameObject);
	}
}
