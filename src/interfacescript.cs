/*
 * Handles menu networking and upgrade purchases. Buttons call StartServer or ConnectToServer. The
 * server then spawns the chat prefab, and a connecting client spawns its player at spawnpoint and
 * removes the menu camera. Disconnect callbacks clear the RPCs and network objects of whoever
 * left. Money and upgrade levels are kept in PlayerPrefs.
 */
using UnityEngine;

public class interfacescript : MonoBehaviour
{
	public int num;
	private float w;
	private float h;
	
	public GameObject camera;
	public bool acting;
	public Transform spawnpoint;
	public Object player;
	public Object chat;
	int level1;

	void Start ()
	{
		// Asks for 100 network sends per second.
		Network.sendRate = 100;
	}
	
	/// <summary>
	/// Only the shown code uses money. It is loaded from PlayerPrefs on each Upgrade.
	/// </summary>
	int money;
	
	public void Upgrade(string name){ //name is name of the upgrade (in playerprefs)
			money = PlayerPrefs.GetInt("money");
			// The next level costs 200 * (level + 1): at level 2 it costs 600 and the level
			// becomes 3. With too little money, nothing changes.
			if(money>=PlayerPrefs.GetInt(name)*200+200){ //we have enogh money?
				PlayerPrefs.SetInt("money",money-200-PlayerPrefs.GetInt(name)*200);
				money = money-PlayerPrefs.GetInt(name)*200-200;
				PlayerPrefs.SetInt (name, PlayerPrefs.GetInt(name)+1);
			}

		}
	
	public string GetUpgradeInfo(string UpgradeName){ //information
		// Joins the name, the level and level*200 with spaces between them.
		return UpgradeName+" "+PlayerPrefs.GetInt(UpgradeName)+" "+PlayerPrefs.GetInt(UpgradeName)*200;
	}
	
	public void StartServer (int num, int port)
	{
		// Security is set up before the server starts; num is the connection limit and port the
		// listening port.
		Network.InitializeSecurity ();
		Network.InitializeServer (num, port);
		Debug.Log ("Server Started");
	}
	
	public void ConnectToServer (string IP, int port)
	{
		// Saved before connecting so that menuscript_connect can prefill the field next time.
		PlayerPrefs.SetString ("LastIP", IP);
		Network.Connect (IP, port);
	}
	
	public void OnConnectedToServer ()
	{
		acting = false;
		Debug.Log ("Connected!");
		// Each client spawns its own networked player, then removes the menu camera.
		Network.Instantiate (player, spawnpoint.position, new Quaternion (0, 0, 0, 0), 0);
		Destroy (camera);
	}
	
	public void OnDisconnectedFromServer (NetworkDisconnection info)
	{
		// Keeps the x and w parts of the Camera object's rotation quaternion and zeroes y and z.
		GameObject.Find ("Camera").transform.rotation = new Quaternion (GameObject.Find ("Camera").transform.rotation.x, 0.0f, 0.0f, GameObject.Find ("Camera").transform.rotation.w);
		
		Debug.Log ("Clean up a bit after server quit");
		// Removes the local player's buffered RPCs and network-instantiated objects.
		Network.RemoveRPCs (Network.player);
		Network.DestroyPlayerObjects (Network.player);
		
	}
	
	public void OnFailedToConnect (NetworkConnectionError error)
	{ 
	}
	
	public void OnPlayerConnected (NetworkPlayer player)
	{ 
		Debug.Log ("Player connected from: " + player.ipAddress + ":" + player.port);
	}
	
	public void OnServerInitialized ()
	{
		acting = false;
		
		Debug.Log ("Started server");
		// The chat prefab is created once, by the server, when it has been initialised.
		Network.Instantiate (chat, spawnpoint.position, new Quaternion (0, 0, 0, 0), 0);
	}
	
	public void OnPlayerDisconnected (NetworkPlayer player)
	{ 
		Debug.Log ("Clean up after player " + player);
		// The server clears the leaving player's buffered RPCs and network objects.
		Network.RemoveRPCs (player);
		Network.DestroyPlayerObjects (player);
	}
}
