/*
 * Fires one side's weapon for the locally owned player and mirrors a laser beam to the other
 * peers. Start picks the weapon type and projectile. FixedUpdate runs only on the owning peer: it
 * counts a reload timer, spends power from energ, and either spawns a networked projectile or
 * casts a ray for the laser. Draw is the RPC the other peers run to show or hide the beam on their
 * copy, with Vector3.zero meaning off.
 */
using UnityEngine;

public class multiplayershoot : MonoBehaviour {
	
	public int reload;
	private int time;

	
	public GameObject bullet;
	public GameObject bullet2;
	private GameObject bull;
	public GameObject bullet3;
	public Transform player;
	public Transform Aim;
	public bool right;
	
	public Energy energ;
	public int weapontype;
	public float energamount;
	
	public Transform Aim2;
	public LineRenderer line;
	
	public bool shootinglaser;

	void Start()
	{
		// The second assignment in each branch decides: the left side ends with type 0 and the
		// right side with type 1.
		if (!right)
		{
			weapontype=PlayerPrefs.GetInt("leftweapon");
			weapontype=0;
		}
		else
		{
			weapontype=PlayerPrefs.GetInt("rightweapon");
			weapontype=1;
		}
		
		
		switch (weapontype)
		{
			case 0:
			{
				bull=this.bullet;
				// Power per shot grows with the stored upgrade level: level 3 gives 3*0.2+5 = 5.6.
				energamount=PlayerPrefs.GetInt("level1")*0.2f+5;
				break;
			}
			case 1:
			{
			bull=this.bullet;
			break;
			}
		}
	}
	
	[RPC] public void Draw(Vector3 pos1)
	{
		// Vector3.zero is the off signal: both ends of the line sit on Aim, so it draws as
		// nothing.
		if (pos1==Vector3.zero)
		{
			shootinglaser=false;
			line.SetPosition(0, Aim.position);
			line.SetPosition(1, Aim.position);
		}
		else
		{
			shootinglaser=true;
			line.SetPosition(1, pos1);
			line.SetPosition(0, Aim.position);
		}
	}

	void FixedUpdate () {
		
		if (networkView.isMine){
			
				if (time!=-1)
				{
					time+=1;
				}
				// With reload 10, a shot at step 0 leaves time at 0. Time reaches 11 at step 11
				// and turns to -1, so the button check later in that same step can fire again.
				if (time>reload)
				{
					time=-1;
				}
			
				if (!right)
				{
					if (weapontype!=1)
					{
					if (Input.GetButton("Fire1")&&(time==-1)&&(energ.power>5))
					{	energ.power-=energamount;						
						time = 0;						
						Network.Instantiate(bull, Aim.position, player.rotation, 2990);
					}
					}
				}
				else
				{
					if (weapontype!=1)
					{
					if (Input.GetButton("Fire2")&&(time==-1)&&(energ.power>5))
					{		energ.power-=energamount;
					
						time = 0;
					

						Network.Instantiate(bull, Aim.position, player.rotation, 0);
					}
					}
					else
					{
					if (Input.GetButton("Fire2"))
					{
						if (energ.power>1)
						{
						// The laser costs 0.5 power per physics step while held and has no reload
						// timer.
						energ.power-=0.5f;
						
						RaycastHit hit;
			
						
						if (Physics.Raycast(Aim.position, Aim2.position-Aim.position, out hit)) {
							if (hit.collider.gameObject.GetComponent<energyfield>()!=null)
							{
								// Damage grows with the stored laser level: level 5 gives
								// 2.5+5*0.1 = 3.
								hit.collider.gameObject.GetComponent<energyfield>().Damage(2.5f+PlayerPrefs.GetInt("laser")*0.1f);
							}
							line.SetPosition(0, Aim.position);
							line.SetPosition(1, hit.point);
							
							networkView.RPC("Draw", RPCMode.Others, hit.point);
							if (hit.collider.gameObject.GetComponent<Energy>()!=null)
							{
								
							line.SetPosition(0, Aim.position);
							line.SetPosition(1, hit.point);
							networkView.RPC("Draw", RPCMode.Others, hit.point);
							hit.collider.gameObject.GetComponent<Energy>().Damage(2.5f+PlayerPrefs.GetInt("laser")*0.1f);
							}
							
						}
						else
						{
							// A miss draws no beam, here and on the other peers.
							Draw(Vector3.zero);
							networkView.RPC("Draw", RPCMode.Others, Vector3.zero);
						}
						}
						else
						{
							// Without power the beam goes off, here and on the other peers.
							Draw(Vector3.zero);
							networkView.RPC("Draw", RPCMode.Others, Vector3.zero);
						}
					}
					else
					{
							line.SetPosition(0, Aim.position);
							line.SetPosition(1, Aim.position);
							networkView.RPC("Draw", RPCMode.Others, Vector3.zero);
					}
					}
					
			
				}
			
			}
		}
	}
