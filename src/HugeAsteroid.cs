/*
 * Gives the body a random horizontal velocity at start. On collision it takes damage1 from any
 * mobhealth, energyfield or Energy on the other object and one point from its health.
 */
using UnityEngine;

public class HugeAsteroid : MonoBehaviour {

	public bool meteor = false;

	public bool mob = false;

	public int damage1 = 15;

	public Object explosion;

	private Vector3 speed;

	void Start () {
		var rand = new System.Random();
		// Next(-100,100) yields -100 to 99 on each axis, so the starting velocity never trips the
		// reset in FixedUpdate.
		speed = new Vector3(rand.Next(-100,100),0,rand.Next(-100,100));
		rigidbody.velocity = speed;
	}

	public void OnControllerColliderHit(ControllerColliderHit collision){

		print ("playerhit");

		// If the object has no health component this line throws, and the exception is ignored.
		try{
			collision.gameObject.GetComponent<health>().hp -= 1;
		}catch{}
	}

	public void OnCollisionEnter(Collision collision) {

		if(collision.collider.gameObject.GetComponent<mobhealth>()!= null)collision.gameObject.GetComponent<mobhealth>().damage(damage1);

		if(collision.collider.gameObject.GetComponent<energyfield>()!= null)collision.gameObject.GetComponent<energyfield>().Damage(damage1);
		try{
		collision.gameObject.GetComponent<Energy>().Damage(damage1);
		 Debug.Log("Took energy");}catch{}
		try{
			collision.gameObject.GetComponent<health>().hp -= 1;
		}catch{}

	}

	void FixedUpdate () {
		if( rigidbody.velocity.z > 100 || rigidbody.velocity.x >100) rigidbody.velocity = Vector3.zero;
	}

	public void damage(health target){
		target.hp --;
		Instantiate(explosion, target.gameObject.transform.position, transform.rotation);
	}
}
