/*
 * Holds an empty menu behaviour and RandomEventScript. RandomEventScript acts only on the server:
 * it spawns bot waves through spawnb1 and, at intervals, network-instantiates a randomly chosen
 * object at its matching coords entry.
 */
using System;

using UnityEngine;




using Object = UnityEngine.Object;

using Random = UnityEngine.Random;

public class NEMenuScript : MonoBehaviour {

	// Use this for initialization

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

public class RandomEventScript : MonoBehaviour {

	public int period = 1000;

	public int spawnperiod = 2000;

	/// <summary>
	/// Starting at 1900 against a spawnperiod of 2000, the first wave comes after 101 fixed steps.
	/// </summary>
	private int spawntime = 1900;

	private int time;

	public int stage;

	public int maxstage;

	public SpawnBot1 spawnb1;

	public Rect[] coords;

	public Object[] objct;

	private Random rk = new Random();

	void Start () {
	
	}

	void FixedUpdate () {


		// Only the server does this stuff

		if(Network.isServer){

			spawntime ++;
			if(spawntime > spawnperiod){
				spawntime = 0;
				spawnb1.Spawn(50, stage);
				stage ++;
				if(stage > maxstage) stage = maxstage;


			}

			time++;

			if(time > period){
	
				time = 0;

				period = Random.Range(200,400);
				Debug.Log(period);

				// The old period seeds the generator and period then grows by one, so the next
				// wait is one step longer.
				Random.seed = period ++;

				// Rounds to the nearest index; with three objects, a value of 0.8 gives 1.6 and
				// picks index 2.
				var asteroid  = Convert.ToInt32(Random.value * (objct.Length -1));

				Network.Instantiate(objct[asteroid], new Vector3(coords[asteroid].x,0,coords[asteroid].y), new Quaternion(0,0,0,0), 4);

			}
		}
	}
	
}
