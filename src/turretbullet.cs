/*
 * A projectile that is pushed forward once at start and deals damage on contact. OnCollisionEnter
 * damages whichever of mobhealth, energyfield, Energy or health the hit object carries, spawns an
 * explosion for meteors and removes itself. OnControllerColliderHit takes one hp from a health
 * target, and damage() does the same for a given target and adds an explosion.
 */
using UnityEngine;

public class turretbullet : MonoBehaviour {

	public bool meteor;
	public bool mob;
	public int time=240;
	public int damage1=15;
	public Object explosion;
	
	// Use this for initialization
	void Start () {
		// One impulse along local z at start; after that only physics moves the projectile.
		rigidbody.AddRelativeForce(new Vector3(0, 0, 500));
	}
	
	public void OnControllerColliderHit (ControllerColliderHit collision)
	{
		print("playerhit");
		try
		{
			collision.gameObject.GetComponent<health>().hp-=1;
			
			
			if (networkView.isMine)
			{
				if (collision.gameObject.networkView.isMine)
				{
					if (collision.gameObject.GetComponent<health>().hp<1)
					{
						Network.Destroy(gameObject);
					}
				}
				if (!collision.gameObject.networkView.isMine)
				{
					if (collision.gameObject.GetComponent<health>().hp<1)
					{
						Network.Destroy(gameObject);
					}
				}
			}
			
		}
		catch
		{
		}
		Network.Destroy(gameObject);
	}
	
	public void OnCollisionEnter (Collision collision)
	{
		if (collision.collider.gameObject.GetComponent<mobhealth>()!=null)
		{
			collision.gameObject.GetComponent<mobhealth>().damage(damage1);
		}
		if (collision.collider.gameObject.GetComponent<energyfield>()!=null)
		{

				collision.gameObject.GetComponent<energyfield>().Damage(damage1);
				
				
				
		}
		
		// GetComponent returns null when there is no Energy, so the call throws and the empty
		// catch skips the network destroy.
		try{
			
			collision.gameObject.GetComponent<Energy>().Damage(damage1);
			Network.Destroy(gameObject);
			Debug.Log("Took energy");
			
			
		}
		
		catch
		{
			
		}
		
		try
		{
			
		collision.gameObject.GetComponent<health>().hp-=1;
			
		}
		catch
		{
		}
		
		
		if (meteor)
		{
			Instantiate(explosion, transform.position, transform.rotation);
		}
		
		Destroy(gameObject);
	}
	
	public void damage(health target)
	{
		target.hp--;
		
		Instantiate(explosion, target.gameObject.transform.position, transform.rotation);
		
		
			Destroy(gameObject);
	}
	
	void FixedUpdate () {
		
	

	}
}
