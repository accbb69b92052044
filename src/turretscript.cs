/*
 * A turret that sweeps left and right until a ray from Aim toward Aim2 hits a player
 * (multiplayercontroller) or an Energy object. It then turns to face that target and fires Bullet
 * from Aim2, waiting reload physics steps between shots. A locked target is kept while within 120
 * units and dropped beyond that. When moving is set, the target is also handed to the GhostAI on
 * father, and yaw is clamped to maxangle1.
 */
using UnityEngine;

public class turretscript : MonoBehaviour {

	public float maxangle1;
	
	public float maxangle2;
	
	public float angle;
	
	public float period;
	
	public Transform Aim;
	
	public Transform Aim2;
	
	private GameObject player;

	public GameObject father;
	
	public bool gotcha;
	
	public bool back;

	public bool CanShoot=true;
	
	public Object Bullet;
	
	public int time;
	
	public int reload=30;
	
	public bool moving;
	
	private void Attack()
	{
		if (moving)
		{
			father.GetComponent<GhostAI>().player=player;
		}
		if (CanShoot)
		{
			Instantiate(Bullet ,Aim2.position, transform.rotation);
			CanShoot=false;
		}
	}
	
	
	
	void Start () {
	
	}
	
	void FixedUpdate () {
		
		
		
			
		
		if (player!=null)
			{
				if (Vector3.Distance(transform.position, player.transform.position)<=120)
				{
				
				transform.LookAt(player.transform.position);
	
					Attack();
				}
				else
				{
					player=null;
				}
			}
		
		
		
		
		// Reload counts only while a shot is pending; CanShoot comes back after reload steps,
		// which is 30 steps with the default.
		if (!CanShoot)
			{
				time+=1;
			}
			
		if (time>=reload)
			{CanShoot=true;
			time=0;
			}
		
		
		if (player==null)
		{

			RaycastHit hit;
			
			// Layer gfd is masked out, so the ray passes through it.
			if (Physics.Raycast(Aim.position, Aim2.position-Aim.position, out hit, Mathf.Infinity, ~(1 << LayerMask.NameToLayer("gfd")))) 
			{


			
				if (hit.collider.gameObject.GetComponent<multiplayercontroller>()!=null)
				{	
					transform.LookAt(hit.collider.gameObject.GetComponent<multiplayercontroller>().gameObject.transform.position);
					if (moving)
					{	
						father.GetComponent<GhostAI>().player=hit.collider.gameObject;
					}
					
					
					
					gotcha=true;
				
				player=hit.collider.gameObject;
				
				if (transform.rotation.eulerAngles.y>maxangle1)
				{
					transform.Rotate(0,  - transform.rotation.eulerAngles.y+maxangle1, 0);
				
				}
	
				}
				if (hit.collider.gameObject.GetComponent<Energy>()!=null)
				{
					
					transform.LookAt(hit.collider.gameObject.GetComponent<Energy>().Player.transform.position);
					player=hit.collider.gameObject;
					gotcha=true;
					
					if (moving)
					{
						father.GetComponent<GhostAI>().player=player;
					}
				}
				
				if (transform.rotation.eulerAngles.y>maxangle1)
				{
					transform.Rotate(0,  - transform.rotation.eulerAngles.y+maxangle1, 0);
				
				}
			}
			else
			{
				if (!moving)
				{
				gotcha=false;
				}
			}
		}
		if (!gotcha)
		{
			if (!back)
			{
			
			// While nothing is locked, the turret sweeps by angle each step, turning back above
			// maxangle1 and forward again below maxangle2.
			transform.Rotate(0, angle, 0);
			}
			else
			{
				
				transform.Rotate(0, -angle, 0);
			}	
				
			
			if (transform.rotation.eulerAngles.y>maxangle1)
			{
				back=true;
			}
			
			if (transform.rotation.eulerAngles.y<maxangle2)
			{
				back=false;
			}
			
		}
		
				if (transform.rotation.eulerAngles.y>maxangle1)
				{
					transform.Rotate(0,  - transform.rotation.eulerAngles.y+maxangle1, 0);
				
				}

			
	}
}
