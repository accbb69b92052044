/*
 * Runs a bullet. Start pushes it forward, and FixedUpdate removes it after 150 steps or after
 * three collisions. Shields and mobs take 5 plus three times the level1 upgrade. A mob kill pays
 * its cost and shows its award. The owning peer gets 1 kill and 30 money for dropping another
 * peer's ship below 1 hp.
 */
using UnityEngine;

public class multiplayerbullet : MonoBehaviour
{
	
	private int time;
	private int maxtime = 150;
	private int hits = 3;
	
	void Start ()
	{
		rigidbody.AddRelativeForce (0, 0, 1000);
	}
	//damage system
	void OnCollisionEnter (Collision collision)
	{
		if (collision.collider.gameObject.GetComponent<energyfield> () != null) {
			// With level1 at 2, the damage is 11.
			collision.collider.gameObject.GetComponent<energyfield> ().Damage(5+PlayerPrefs.GetInt("level1")*3);
			Debug.Log ("turret shield hit");
			Network.Destroy (gameObject);
		}
		// Each collision uses up one of the three hits, whatever it struck.
		hits--;
		if (collision.collider.gameObject.GetComponent<mobhealth> () != null) {
			if (networkView.isMine) {
				collision.gameObject.GetComponent<mobhealth> ().damage (5 + PlayerPrefs.GetInt ("level1") * 3);
				if (collision.gameObject.GetComponent<mobhealth> ().health <= 0) {
					PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + collision.gameObject.GetComponent<mobhealth> ().cost );
					collision.gameObject.GetComponent<mobhealth> ().ShowAward ();
					Network.Destroy (gameObject);
				}
			}
			Network.Destroy (gameObject);	
			}
		
		if (collision.collider.gameObject.GetComponent<health> () != null) {
			// Every peer applies the hit point loss; only the bullet's owner scores it.
			collision.gameObject.GetComponent<health> ().hp--;
			if (networkView.isMine) {
				// Hitting a ship owned by the same peer changes no score here.
				if (!collision.gameObject.networkView.isMine && collision.gameObject.GetComponent<health> ().hp < 1) {
					GameObject.Find ("kills").GetComponent<killcounter> ().kills = GameObject.Find ("kills").GetComponent<killcounter> ().kills + 1;
					PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + 30);	
					Network.Destroy (gameObject);
				}
			}
		}
	}
	
	
	public void damage (health target)
	{
		// Called by a ship; scoring depends on the ship's owner and needs hp to be exactly 0.
		target.hp--;
		if (target.gameObject.networkView.isMine) {
			if (target.hp == 0) {	
				GameObject.Find ("kills").GetComponent<killcounter> ().kills = GameObject.Find ("kills").GetComponent<killcounter> ().kills - 1;
				PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") - 15);
			}
		} else if (target.hp == 0) {	
			GameObject.Find ("kills").GetComponent<killcounter> ().kills = GameObject.Find ("kills").GetComponent<killcounter> ().kills + 1;
			PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + 30);		
		}
		Network.Destroy (gameObject);
	}
	
	
	void FixedUpdate ()
	{
		time++;
		// At a 0.02 s step, 150 steps is about 3 seconds.
		if (time > maxtime) {
			Network.Destroy (gameObject);	
		}
		if (hits <= 0) {
			Network.Destroy (gameObject);	
		}
	}
}
