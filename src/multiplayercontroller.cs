/*
 * Controls a networked ship; only the owning peer reads input, in FixedUpdate. Vertical
 * accelerates, coasts or reverses. Jump while thrusting boosts, idling recharges energy, and Horz
 * strafes. Start turns off the camera and listener on other peers' copies and sends the owner's
 * saved name by RPC; OnPlayerConnected sends it again. Mines and bullets met while moving get this
 * ship's health passed to their damage methods.
 */
using UnityEngine;

public class multiplayercontroller : MonoBehaviour
{
	public float MaximalSpeed;
	public float RotationSpeed;
	public float RotatAcc;
	public int playernumber;
	public float Acceleration;
	private float speed;
	public Camera camer;
	private float backspeed;
	public ParticleEmitter PE;
	public CharacterController chara;
	public Transform aim;
	public float maxrotspeed;
	private Transform cam;
	public Energy energ;
	public Transform left;
	public Transform right;
	public GameObject engine1;
	public GameObject engine2;
	private Vector3 scale;
	public Transform background;
	public bool boost;
	public TextMesh text;
	public string chatstring;
	public string name = " ";
	public Rect windowRect = new Rect (0, Screen.height, 200, 300);
	private GameObject bla;
	public GUIText xcoord;
	public GUIText ycoord;
	public int myId;
	public Transform shipmodel;
	public Object explosion;

	void OnControllerColliderHit (ControllerColliderHit collision)
	{
		// Projectiles touched during CharacterController.Move are handled here; each one's damage
		// takes the hit point and removes it.
		if (collision.gameObject.GetComponent<minescript> () != null) {	
			collision.gameObject.GetComponent<minescript> ().damage (gameObject.GetComponent<health> ());
			Instantiate (explosion, transform.position, transform.rotation);	
		}
		if (collision.gameObject.GetComponent<multiplayerbullet> () != null) {	
			
			
			collision.gameObject.GetComponent<multiplayerbullet> ().damage (gameObject.GetComponent<health> ());
			Instantiate (explosion, transform.position, transform.rotation);
		}
	}
	
	
	void Start ()
	{
		// Other peers' copies turn off their camera and AudioListener, so each peer sees and hears
		// only from its own ship.
		if (!networkView.isMine) {
			camer.enabled = false;
			gameObject.GetComponent<AudioListener> ().enabled = false;
		}
		if (networkView.isMine) {
			xcoord = GameObject.Find ("xcoordtext").GetComponent<GUIText> ();
			name = PlayerPrefs.GetString ("name");
			text.text = name;
			// Sends the name to peers already present; OnPlayerConnected sends it again.
			networkView.RPC ("OnReceiveState", RPCMode.Others, name);
			energ.text = GameObject.Find ("energtext").GetComponent<GUIText> ();
		}
		// The reverse cap is taken from MaximalSpeed once, at Start.
		backspeed = MaximalSpeed;
		scale = new Vector3 (0.045f, 0.08f, 0.09f);		
		
	}
	public void OnPlayerConnected ()
	{
		
		networkView.RPC ("OnReceiveState", RPCMode.Others, name);
		
	}
	
	void Update ()
	{
		
		
		
	}
	
	[RPC]
	private void OnReceiveState (string namen)
	{
		
		
		name = namen;
		text.text = name;
	}

	void FixedUpdate ()
	{
		if (networkView.isMine) {
			
			// Shows x, and z labelled as y, rounded by Convert.ToInt32, which rounds halves to
			// even: 2.5 shows as 2.
			xcoord.text = "x:" + System.Convert.ToInt32 (transform.position.x) + "y:" + System.Convert.ToInt32 (transform.position.z);
			if (Input.GetAxis ("Vertical") == 1) {
				engine1.renderer.enabled = true;
				engine2.renderer.enabled = true;
				if (speed < MaximalSpeed)
					speed = speed + Acceleration;
				;
				if (speed > MaximalSpeed)
					speed -= Acceleration;
				// With power above 10, speed jumps to twice MaximalSpeed and power drops 0.5 a
				// step, so 20 power gives 20 boosted steps. Afterwards, the check above lowers
				// speed by Acceleration each step.
				if (Input.GetButton ("Jump")) {
					if (energ.power > 10) {	
						boost = true;	
						engine2.transform.localScale = new Vector3 (engine1.transform.localScale.x, engine1.transform.localScale.y, scale.z + 0.06f);
						engine1.transform.localScale = new Vector3 (engine1.transform.localScale.x, engine1.transform.localScale.y, scale.z + 0.06f);
						speed = MaximalSpeed * 2;
						energ.power -= 0.5f;
						
					} else {
						boost = false;	
						speed = MaximalSpeed;
					}
				}
			} else if (Input.GetAxis ("Vertical") == 0) {
				engine1.renderer.enabled = false;
				engine2.renderer.enabled = false;
				// Idling recharges 0.2 energy power per step.
				energ.power += 0.2f;
				if (speed > 0)
					speed = speed - Acceleration / 2;
				if ((speed < Acceleration / 2 && speed > 0) || (speed > -Acceleration / 2 && speed < 0))
					speed = 0;
				if (speed < 0)
					speed = speed + Acceleration / 2;
			} else if (Input.GetAxis ("Vertical") == -1) {
				engine1.renderer.enabled = true;
				engine2.renderer.enabled = true;
				speed = speed - Acceleration;
				if (speed < -backspeed)
					speed = -backspeed;
			}
			transform.position = new Vector3 (transform.position.x, 0, transform.position.z);
			if (Input.GetAxis ("Horz") == 1) {
				// Horz 1 moves the ship away from the left marker by an eighth of their offset per
				// step; Horz -1 does the same with the right marker. Strafing does not depend on
				// speed.
				chara.Move (new Vector3 (transform.position.x - left.position.x, 0, transform.position.z - left.position.z) / 8);
				
			}
			
			if (Input.GetAxis ("Horz") == -1) {
				chara.Move (new Vector3 (transform.position.x - right.position.x, 0, transform.position.z - right.position.z) / 8);
				
			}
			// The step is (aim - position) * speed / 8; negative speed moves away from aim.
			chara.Move (new Vector3 (transform.position.x - aim.position.x, 0, transform.position.z - aim.position.z) * -speed / 8);
			
		}
	}
}
