/*
 * Runs a mine's life. Start pushes it along local Z, and FixedUpdate removes it when time runs
 * out. On a hit it damages a shield, mob, Energy component or ship, then is removed over the
 * network. When a player's mine drops a ship below 1 hp, the owning peer adjusts kills and
 * PlayerPrefs money: +1 and +30 for another peer's ship, -1 and -15 for its own.
 */
using UnityEngine;

public class minescript : MonoBehaviour
{
	public bool mob;
	/// <summary>
	/// Counted in physics steps: 240 steps is 4.8 seconds at a 0.02 s step.
	/// </summary>
	public int time = 240;
	
	void Start ()
	{
		if (!mob) {
			rigidbody.AddRelativeForce (new Vector3 (0, 0, -100));
			
		} else {
			rigidbody.AddRelativeForce (new Vector3 (0, 0, 500));
		}
	}
	//checking for a collision and dealing damage
	
	public void OnControllerColliderHit (ControllerColliderHit collision)
	{//collided with energy = damage to energy
		
		// Each target kind has its own try block, so a missing component throws a caught exception
		// and the next kind is still tried.
		try {
			// Shield damage is 10 plus the mines upgrade level; level 3 gives 13.
			collision.collider.gameObject.GetComponent<energyfield> ().Damage (10 + PlayerPrefs.GetInt ("mines"));
			Debug.Log ("turret shield hit");
		} catch {
		}
		print ("playerhit");
	try {
			//collided with player = damage
			collision.gameObject.GetComponent<health> ().hp--;
			// Only the peer owning the mine scores, so the kill is counted on one peer.
			if (networkView.isMine) {
				if (collision.gameObject.networkView.isMine && collision.gameObject.GetComponent<health> ().hp < 1) {
					//if damaged mine = reducing score
					GameObject.Find ("kills").GetComponent<killcounter> ().kills = GameObject.Find ("kills").GetComponent<killcounter> ().kills - 1;
					PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") - 15);
					Network.Destroy (gameObject);
				}
				if (!collision.gameObject.networkView.isMine && collision.gameObject.GetComponent<health> ().hp < 1) {
					//if damaged other = increase
					GameObject.Find ("kills").GetComponent<killcounter> ().kills = GameObject.Find ("kills").GetComponent<killcounter> ().kills + 1;	
					PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + 30);
					Network.Destroy (gameObject);
				}
			}
		} catch {
		}
		//otherwise - just destroy
		Network.Destroy (gameObject);
	
		
	}

	public void OnCollisionEnter (Collision collision)
	{
		print ("Collided  mine");
		try {
			// The owning peer applies mob damage of 10 plus the mines level and pays the mob's
			// cost once its health is at or below zero.
			if (networkView.isMine) {
				//for mob
				collision.gameObject.GetComponent<mobhealth> ().damage (10 + PlayerPrefs.GetInt ("mines"));
				if (collision.gameObject.GetComponent<mobhealth> ().health <= 0) {	
					PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + collision.gameObject.GetComponent<mobhealth> ().cost);
				}
			}
		} catch {
		}
		// Energy takes 40 plus three times the mines level; level 2 gives 46.
		try {
			if (networkView.isMine) {
				//for energy
				collision.gameObject.GetComponent<Energy> ().Damage (40 + PlayerPrefs.GetInt ("mines") * 3);
				Network.Destroy (gameObject);	
				Debug.Log ("Took energy");	
			}
		} catch {
		}

		try {
			//for player
			collision.gameObject.GetComponent<health> ().hp--;
			// Every peer applies the hit point loss; only the mine's owner scores it.
			if (networkView.isMine) {
				if (collision.gameObject.networkView.isMine && collision.gameObject.GetComponent<health> ().hp < 1) {
					// Mob mines leave kills and money alone but are still removed.
					if (!mob) {
					GameObject.Find ("kills").GetComponent<killcounter> ().kills = GameObject.Find ("kills").GetComponent<killcounter> ().kills - 1;
					PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") - 15);
					}
					Network.Destroy (gameObject);
				}
				if (!collision.gameObject.networkView.isMine && collision.gameObject.GetComponent<health> ().hp < 1) {
					if (!mob) {
						GameObject.Find ("kills").GetComponent<killcounter> ().kills = GameObject.Find ("kills").GetComponent<killcounter> ().kills + 1;
						PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + 30);		
					}
					Network.Destroy (gameObject);
				}
			}
		} catch {
		}
		// Every collision reaches this line, so the mine is removed on its first contact even when
		// no component matched.
		Network.Destroy (gameObject);
	}

	/// <summary>
	/// Called by the ship it hit; target is that ship's health.
	/// </summary>
	public void damage (health target)
	{
		// Scoring here depends on who owns the ship, not the mine. It needs hp to be exactly 0, so
		// a ship already below zero is not scored again.
		target.hp--;
		if (target.gameObject.networkView.isMine) {
			if (target.hp == 0 && !mob ) {	
				GameObject.Find ("kills").GetComponent<killcounter> ().kills = GameObject.Find ("kills").GetComponent<killcounter> ().kills - 1;
				PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") - 15);
			}
		} else if (target.hp == 0 && !mob) {	
			GameObject.Find ("kills").GetComponent<killcounter> ().kills = GameObject.Find ("kills").GetComponent<killcounter> ().kills + 1;
			PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + 30);		
		}
		Network.Destroy (gameObject);
	}
	
	
	void FixedUpdate ()
	{
			// One tick per physics step; removal starts at 0.
			time--;
		if (time <= 0) {
			Network.Destroy (gameObject);	
		}
	}
}
