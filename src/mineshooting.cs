/*
 * Lets the owning peer drop mines with Fire3. Each drop needs more than 20 energy power, costs
 * energamount, and is followed by a cooldown of reload steps. The mine is network-instantiated at
 * Aim with the player's rotation.
 */
using UnityEngine;

public class mineshooting : MonoBehaviour
{
	public int reload;
	private int time;
	public GameObject bullet;
	public GameObject bullet2;
	private GameObject bull;
	public GameObject bullet3; //3 types of mines
	public Transform player;
	public Transform Aim;
	public bool right;
	public Energy energ;
	public int weapontype; //type of mine
	public float energamount;
	
	public Transform Aim2;
	
	public LineRenderer line;
	
	public bool shootinglaser;

	
	void Start ()
	{
		bull = bullet;
		// Set in Start, so these override any values set in the Inspector.
		energamount = 20;
		reload = 30;
	}
	
	void FixedUpdate ()
	{
		if (this.networkView.isMine) {
			// time counts up after a shot and becomes -1, meaning ready, once it exceeds reload.
			// With reload 30 that is 31 steps after firing.
			if (time != -1) {
				time++;
			}
			if (time > reload) {
				
				time = -1;
			}
		
			if (Input.GetButton("Fire3")&& time == -1 &&energ.power>20) {
				energ.power = energ.power-energamount;
				time = 0;
				
				Network.Instantiate (bull, Aim.position, player.rotation, 0);
			}
		}
	}
}
