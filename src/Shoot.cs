using UnityEngine;

/// <summary>
/// Spawns a local bullet each time Fire1 is pressed.
/// </summary>
public class Shoot : MonoBehaviour {

	public int reload;

	private int time;

	public GameObject bullet;

	public Transform player;

	void Start () {
	
	}

	void FixedUpdate () {
		// time counts steps since the last shot and resets to -1 once past reload.
		if(time != -1)time ++;
		if(time > reload) time = -1;
	
		if(Input.GetButtonDown("Fire1")){
			time = 0;
			Instantiate(this.bullet, transform.position, player.rotation);
		}

	}
}
