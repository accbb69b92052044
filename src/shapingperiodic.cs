/*
 * Pulses the object's scale: each physics step adds k times the per-axis amounts, and every period
 * steps k flips sign, so growing turns to shrinking and back.
 */
using UnityEngine;

public class shapingperiodic : MonoBehaviour {
	
	public float XAltitude;
	
	public float YAltitude;
	
	public float ZAltitude;
	
	public int period;
	
	private int time;
	
	private int k=1;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		time +=1;
		
		transform.localScale=new Vector3(transform.localScale.x+k*XAltitude, transform.localScale.y+k*YAltitude, transform.localScale.z+k*ZAltitude);
		
		if (time >= period)
		{
				k*=-1;
			
				time=0;
		}
	}
}
