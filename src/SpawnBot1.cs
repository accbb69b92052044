/*
 * Spawn network-instantiates num copies of bot[stage] in group 2, at random positions whose x and
 * z lie between -1000 and 999.
 */
using UnityEngine;

public class SpawnBot1 : MonoBehaviour {

	public Object[] bot;

	public int number;

	private float spawnX;

	private float spawnZ;

	void Start () {

	}

	void FixedUpdate () {

	}

	public void Spawn (int num, int stage) {
		var rand = new System.Random();
		for(int i = 0; i < num; i++){

				spawnX = rand.Next(-1000,1000);
				spawnZ = rand.Next(-1000,1000);
				Network.Instantiate(bot[stage], new Vector3(spawnX,0,spawnZ), new Quaternion(0,0,0,0), 2);
		}

	}
}
