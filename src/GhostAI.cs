/*
 * Each fixed step, if a player is set, it can turn to face the player and then moves speed units
 * along its own forward axis.
 */
using UnityEngine;

public class GhostAI : MonoBehaviour {

	public GameObject player;

	public float distance;

	public float speed;

	public int damage;

	public bool turn = true;

	private int time = -1;

	public int reload = 30;

	void Start () {

	}

	void FixedUpdate () {

		if(player != null){
			if(turn) transform.LookAt(player.transform.position);
			transform.Translate(0,0,speed);

		}

	}
}
