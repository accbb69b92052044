/*
 * Copies the chosen axes of folow's position onto this object every FixedUpdate. Any axis left
 * unchecked keeps the value captured in Start.
 */
using UnityEngine;

public class folowing : MonoBehaviour {
public Transform folow;
	
	public bool FollowX;
	public bool FollowY;
	public bool FollowZ;
	
	private float y;
	private float x;
	private float z;
	void Start () {
	x = this.transform.position.x;
	y = this.transform.position.y;
	z = this.transform.position.z;
	}
	
	void FixedUpdate () {
        if (FollowX)
        {
            x = folow.transform.position.x;
        }
        if (FollowY)
        {
            y = folow.transform.position.y;
        }
        if (FollowZ)
        {
            z = folow.transform.position.z;
        }
 
        transform.position = new Vector3(x, y, z);
	}
}
