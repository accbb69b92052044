using UnityEngine;

/// <summary>
/// Spawns a local bullet each time Fire1 is pressed after the reload.
/// </summary>
public class Shoot : MonoBehaviour {

	public int reload;

	private int time;

	public GameObject bullet;

	public Transform player;

	private bool fire;

	void Start () {
	
	}

	void Update () {
		// A press is kept for the next physics step, which may come in another frame.
		if(Input.GetButtonDown("Fire1")) fire = true;
	}

	void FixedUpdate () {
		// time counts steps since the last shot and resets to -1 once past reload.
		if(time != -1)time ++;
		if(time > reload) time = -1;
	
		// A press fires once the reload is over.
		if(fire && time == -1){
			time = 0;
			Instantiate(this.bullet, transform.position, player.rotation);
		}
		fire = false;

	}
}
