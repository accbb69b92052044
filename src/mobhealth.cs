/*
 * Tracks a mob's hit points and adds it to the ObjectManager list on its first FixedUpdate, so
 * explosions can find it. While alive it is held at height 0. At zero health it spawns an
 * explosion and is lifted to 300. The next step, being above 250, destroys it and removes it from
 * the list.
 */
using UnityEngine;

public class mobhealth : MonoBehaviour {
	public int health = 10;
	public Object explosion;
	public Object Text;
	public int cost = 10;
	public energyfield pole;
	bool add = true;
	
	public void damage(int d){
		this.health-=d;
	}
	
	void Start () {
		Debug.Log("Adding");
	
	}
	
	public void ShowAward(){
		Instantiate(Text,this.transform.position , this.transform.rotation); //shows award text
	}
	
	void FixedUpdate () {
	
		// add makes the registration run only once.
		if (add == true) { //putting into array
			GameObject.Find("chatsystem(Clone)").GetComponent<ObjectManager>().objects.Add(gameObject);
			add = false;
		}
		
		if (this.transform.position.y >250) {
			Destroy (this.gameObject);
			GameObject.Find("chatsystem(Clone)").GetComponent<ObjectManager>().objects.Remove(gameObject); //removing from array
			return;
			}
		if (this.health <= 0) { //sending to botom - dead
			Instantiate (explosion, this.transform.position, this.transform.rotation);
			this.transform.position = new Vector3 (this.transform.position.x, 300.0f, this.transform.position.z);
		}
		
		if (this.health >0) //if not dead - flying
			this.transform.position = new Vector3 (this.transform.position.x, 0.0f, this.transform.position.z);
	}
}
