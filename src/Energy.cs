/*
 * Tracks a shield's energy: the owning peer regenerates it from saved upgrade levels, clamps it,
 * and toggles the shield object and the player's hp around a threshold of 20. Damage sends the new
 * value to the other peers through an RPC.
 */
using System;
using UnityEngine;

public class Energy : MonoBehaviour {

	public float power = 100;

	public GUITexture meter;

	public GUIText text;

	public float maxpower = 100;

	public GameObject Player;

	public bool shield = true;

	private Vector3 scale;

	private int level;

	public bool mob = false;
	private int level2;
	private float lastenerg = 9000;
	public int time = 100;

	void Start(){
		level = PlayerPrefs.GetInt("energylevel");
		level2 = PlayerPrefs.GetInt("energylevel2");
		scale = transform.localScale;
	}

	[RPC]
	public void OnReceiveStateenerg(float h){

		power = h;

	}

	public void Damage(float d){
		power -= d;
		networkView.RPC("OnReceiveStateenerg", RPCMode.Others, power);
	}

	void FixedUpdate () {

		// For the first 99 fixed steps, power is held at maxpower.
		time --;
		if(time > 0){
			power = maxpower;
		}
		if(networkView.isMine){
			level2 = PlayerPrefs.GetInt("energylevel2");
			level = PlayerPrefs.GetInt("energylevel");

			// Example: level 3 gives a maxpower of 130 and regeneration of 0.26 per fixed step.
			maxpower = 100 + level * 10;
			text.text = Convert.ToInt32(power).ToString();

			power += 0.2f + 0.02f * level;
			if(power > maxpower) power = maxpower;

			if(power < 0)power = 0;

			if(power < 20) {
				// hp is set to 1 only on the step the shield drops, because shield is already
				// false on the steps after.
				if(shield) Player.GetComponent<health>().hp = 1;
				shield = false;
				renderer.enabled = false;
				transform.localScale = new Vector3(0,0,0);
			}
			else{
				Player.GetComponent<health>().hp = 900;
				shield = true;
				transform.localScale = scale;
				renderer.enabled = true;
			}
		}

	}
}
