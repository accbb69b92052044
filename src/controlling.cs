/*
 * Drives a ship from the keyboard in FixedUpdate. Horizontal turns it about Y and shortens one
 * engine flame. Vertical ramps speed up, coasts it back to zero or reverses it. The speed then
 * moves the ship through the CharacterController along the line toward the aim transform, with
 * height pinned to 0.
 */
using UnityEngine;

public class controlling : MonoBehaviour {
	//make movement smooth
	public float MaximalSpeed;
	public float RotationSpeed;
	public float RotatAcc;
	public float Acceleration;
	
	private float speed;
	private float backspeed;
	
	public ParticleEmitter PE;
	public CharacterController chara;
	public Transform aim;
	public float maxrotspeed;
	public GameObject engine1;
	public GameObject engine2;
	private Vector3 scale; //needed for flash scaling
	
	void Start () {
		// Resting flame scale; while turning, one engine's Z is set 0.02 shorter than this.
		scale = new Vector3(0.045f,0.08f,0.09f);
		// The reverse cap is read from MaximalSpeed only here, so later changes to MaximalSpeed
		// leave it unchanged.
		backspeed = MaximalSpeed;
	}
	
	void Update () {

		
	}
	
	void FixedUpdate () {
		// Exact comparisons, so only full deflection (1 or -1) or rest (0) matches; in-between
		// axis values change nothing this step.
		if(Input.GetAxis("Horizontal")==1){
			engine2.transform.localScale = scale;
			engine1.transform.localScale = new Vector3(engine1.transform.localScale.x,engine1.transform.localScale.y ,scale.z-0.02f);
			transform.Rotate(0,RotationSpeed,0);
		}
		else if(Input.GetAxis("Horizontal")==-1){
			engine1.transform.localScale = scale;
			engine2.transform.localScale = new Vector3(engine1.transform.localScale.x,engine1.transform.localScale.y ,scale.z-0.02f);
			transform.Rotate(0,-RotationSpeed,0);
		}
		else if(Input.GetAxis("Horizontal")==0){
			engine2.transform.localScale = scale;
			engine1.transform.localScale = scale;
		}
		if(Input.GetAxis("Vertical")==1){
			engine1.renderer.enabled = true;
			engine2.renderer.enabled = true;
			// With MaximalSpeed 10 and Acceleration 3, speed runs 3, 6, 9 and then stays at 9,
			// because the next line undoes the step to 12 in the same call.
			if(speed < MaximalSpeed) speed = speed + Acceleration;
			if(speed > MaximalSpeed) speed -= Acceleration;
			}
		else if(Input.GetAxis("Vertical")==0){
			engine1.renderer.enabled = false;
			engine2.renderer.enabled = false;
				// Coasting: with Acceleration 2, a speed of 1.5 drops to 0.5 and is then snapped
				// to 0 by the next line.
				if(speed>0)speed = speed - Acceleration/2;
				if((speed<Acceleration/2&&speed>0)||(speed>-Acceleration/2&&speed<0))speed = 0;
				if(speed<0)speed = speed + Acceleration/2;
			}
		else if(Input.GetAxis("Vertical")==-1){
			engine1.renderer.enabled = true;
			engine2.renderer.enabled = true;
			speed = speed - Acceleration;
			if(speed < -backspeed)speed = -backspeed;
			}
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		// The step is (aim - position) * speed / 8, so it grows with the aim transform's distance
		// as well as with speed; negative speed moves away from aim.
		chara.Move( new Vector3(transform.position.x - aim.position.x, 0, transform.position.z - aim.position.z)*-speed/8);
	}
}
