/*
 * Applies area damage once, in Start, to each object in the list held by the ObjectManager on
 * chatsystem(Clone) that lies strictly closer than range. For a ship, a hit point is lost when its
 * energy power is under 30, or the energy takes the damage instead. For a mob, health is hit when
 * its field is under 20, or the field is hit instead.
 */
using UnityEngine;

public class explosionscript : MonoBehaviour
{
	public ObjectManager chatsystem;
	public float range;
	public int damage;
	
	void Start ()
	{ //Deals a damage to all in range
		chatsystem = GameObject.Find ("chatsystem(Clone)").GetComponent<ObjectManager> ();
		
		for (int i = 0; i < chatsystem.objects.Count; i++) {
			// Null entries are skipped because the list can still hold destroyed objects.
			if (chatsystem.objects [i] != null && Vector3.Distance (chatsystem.objects [i].transform.position, transform.position) < range) {
				if (chatsystem.objects [i].GetComponent<health> () != null) {
					if (chatsystem.objects [i].GetComponent<multiplayercontroller> ().energ.power < 30) {
						chatsystem.objects [i].GetComponent<health> ().hp--;
					} else {
						chatsystem.objects [i].GetComponent<multiplayercontroller> ().energ.Damage (damage);
					}
				}
				if (chatsystem.objects [i].GetComponent<mobhealth> () != null) {
					if (chatsystem.objects [i].GetComponent<mobhealth> ().pole.power < 20.0f) {
						chatsystem.objects [i].GetComponent<mobhealth> ().damage (damage);
					} else {
						chatsystem.objects [i].GetComponent<mobhealth> ().pole.Damage (damage);
					}
				}
			}
			
		}
	}
	
	void FixedUpdate ()
	{
		
	}
}
