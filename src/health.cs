using UnityEngine;

public class health : MonoBehaviour
{
	public int hp;
	/// <summary>
	/// Per-ship lives default to 10.
	/// </summary>
	public int tries = 10;
	public int lives = 10;
	public GUITexture hptexture;
	public bool player;
	public bool afterdeath;
	public health damageafterdeath;
	public string type;
	public bool online;
	public Object explosion;
	public LineRenderer line;
	/// <summary>
	/// Starts at a value hp never reaches, so the first physics step always broadcasts state.
	/// </summary>
	private int lasthp = 9000;
	public Energy energ;
	public TextMesh text;
	
	void Start ()
	{ //Adds to chatsystem
		// Registers with the object list so explosions can find this ship.
		GameObject.Find ("chatsystem(Clone)").GetComponent<ObjectManager> ().objects.Add (this.gameObject);
	}
	
	[RPC]
	public void OnReceiveStatehp (int h, int l)
	{
		lives = l;
		hp = h;
	}
	
	public void OnDisconnectedFromServer (NetworkDisconnection info)
	{
		GameObject.Find ("chatsystem(Clone)").GetComponent<ObjectManager> ().objects.Remove (this.gameObject);
	}
	//Destroy player or send state , die..
	void FixedUpdate ()
	{ 
		
		text.text = lives.ToString ();
		
		
		
		
		
		// Objects sent far up the y axis are removed locally.
		if (transform.position.y > 3000.0f) {
			Destroy (this.gameObject);
		}
		// Sends hp and lives to the other peers only when hp changes.
		if (lasthp != hp) {
			networkView.RPC ("OnReceiveStatehp", RPCMode.Others, hp, lives);
			lasthp = hp;
			
			if (hp <= 0) {
				transform.position = Vector3.zero;
			}
			
		}
		
		
		// Runs on every peer, so each one spawns its own explosion; the owning peer of an online
		// player spawns its one as it respawns the ship.
		if (hp <= 0) {
			if (!player || !online || !networkView.isMine) Instantiate (explosion, transform.position, transform.rotation);
			hp = 0;
			if (!player) {
				// Only the owning peer takes the linked hp, so it is taken once.
				if (afterdeath && networkView.isMine) {
					damageafterdeath.hp--;
				}
				Network.Destroy (this.gameObject);
				
			} else {
				// With online off, death reloads the current level.
				if (!online) {
					
					Application.LoadLevel (Application.loadedLevel);	
					
				} else {
					// Only the owning peer respawns the ship, so lives are counted once.
					if (networkView.isMine) {
						Instantiate (explosion, transform.position, transform.rotation);
						GetComponent<multiplayershoot> ().energ.power = GetComponent<multiplayershoot> ().energ.maxpower;
						transform.position = Vector3.zero;

						// The ship is removed only when lives drops below zero, which allows lives
						// + 1 deaths.
						lives--;
						if (lives < 0) {
						energ.time = 100;
						GameObject.Find ("chatsystem(Clone)").GetComponent<ObjectManager> ().objects.Remove (this.gameObject);
						Network.Destroy (this.gameObject);
						energ.time = 100;
						}
					}
				}
			}
		}
	}
}
