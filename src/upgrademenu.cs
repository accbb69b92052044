/*
 * Escape toggles a full-screen menu window that both connects to a game and sells upgrades. Before
 * connecting, it edits address, port and name and starts a client or a server; once connected, it
 * shows status and a disconnect button. Upgrade buttons charge the stored money and raise levels
 * kept in PlayerPrefs, which the weapon scripts read back. Unity network callbacks spawn the
 * player (and the chat on the server), clean up after peers that leave, and reload the first scene
 * on disconnect.
 */
using UnityEngine;

public class upgrademenu : MonoBehaviour {
	
	/// <summary>
	/// Passed as the connection count to InitializeServer.
	/// </summary>
	public int num;
	public string Label = "Normal";
	public string connectToIP = "192.168.0.1";
	public int connectPort = 25001;
	public GameObject camera;
	public Transform spawnpoint;
	public Object chat;
	public Object player;
	public string name;
	private Object Player;
	private int group;
	public GUIStyle plasmabuttonupgrade;
	private float w;
	private int level1;
	private float h;
	
	
	public bool acting;
	private int money;
	
	void OnGUI()
	{
		if (acting)
		{
			// The window covers the whole screen.
			GUI.Window(0, new Rect(0, 0, Screen.width, Screen.height), UpgradeWindow, "Menu");
		}
	}
	
	void Start () {
		Network.sendRate = 100f;
		connectToIP=PlayerPrefs.GetString("LastIP");
		name=PlayerPrefs.GetString("name");
		money=PlayerPrefs.GetInt("money");
		level1=PlayerPrefs.GetInt("level1");
		// Integer division happens before the float assignment: 1366/100 gives 13.
		w=Screen.width/100;
		h=Screen.height/100;
		money=500;
	}
	
	void UpgradeWindow(int windowID)
	{
	
if (Network.peerType == NetworkPeerType.Disconnected)
		{
			
			
			
				// IMGUI redraws on every event, so each field returns the edited text and it is
				// stored back at once.
				connectToIP = GUI.TextField(new Rect(5,5,100,20), connectToIP, 100);
				int port;
				// Text that is not a number leaves connectPort unchanged.
				if (int.TryParse(GUI.TextField(new Rect(5,35,100,20), connectPort.ToString()), out port))
					connectPort = port;
				name=GUI.TextField(new Rect(5,65,100,20), name, 16);
				
				
				if (GUI.Button(new Rect(5,95,100,20), "Connect as client"))
		{
			PlayerPrefs.SetString("name", name);
					Network.Connect(connectToIP, connectPort);
					PlayerPrefs.SetString("LastIP", connectToIP);
			
		}
		if (GUI.Button(new Rect(5,125,100,20), "Start Server"))
		{
			PlayerPrefs.SetString("name", name);
					Network.InitializeSecurity();
					Network.InitializeServer(num, connectPort);
			
		}	
			
		}
		else
		{
			if (Network.peerType == NetworkPeerType.Connecting) 	GUILayout.Label("Connection status: Connecting");
			else if (Network.peerType == NetworkPeerType.Client)
			{
				GUILayout.Label("Connection status: Client!");
GUILayout.Label("Ping to server: "+Network.GetAveragePing(Network.connections[0]) );
			}
			else if (Network.peerType == NetworkPeerType.Server)
			{
				GUILayout.Label("Connection status: Server!");
				GUILayout.Label("Connections: "+Network.connections.Length);
			}
		
			
			
			if (!Screen.lockCursor)
			if (GUI.Button(new Rect(5,65,120,20), "Disconnect"))
				{
					Network.Disconnect(200);
				}
		}
		
		GUI.Label(new Rect(200, 5, 150, 20), money.ToString()+"$");
		
		// The price is 200 per current level plus 200: level 2 costs 600.
		if (GUI.Button(new Rect(200, 25, 180, 30), "Upgrade PlasmaGun/ "+level1+" "+(level1*200+200)+"$"))
		{
			if (money>=level1*200+200)
			{
				
			// level1 is cached in a field, so it is written both to PlayerPrefs and to the field;
			// the other upgrades read PlayerPrefs directly.
			PlayerPrefs.SetInt("level1", level1+1);
			PlayerPrefs.SetInt("money", money-200-level1*200);
			money-=200+level1*200;
			level1++;
			}
		}
		
		if (GUI.Button(new Rect(200, 50, 180, 30), "Upgrade Shield/ "+PlayerPrefs.GetInt("energylevel")+" "+ (PlayerPrefs.GetInt("energylevel")*200+200)+"$"))
		{
			if (money>=PlayerPrefs.GetInt("energylevel")*200+200)
			{
				// Money is only saved to PlayerPrefs here; Update reloads the money field from
				// PlayerPrefs every frame, so the new amount shows on the next frame.
				PlayerPrefs.SetInt("money", money-200-PlayerPrefs.GetInt("energylevel")*200);
				PlayerPrefs.SetInt("energylevel", PlayerPrefs.GetInt("energylevel")+1);
			}
		}
		
		if (GUI.Button(new Rect(200, 80, 180, 30), "Upgrade Mines/ "+PlayerPrefs.GetInt("mines")+" "+ (PlayerPrefs.GetInt("mines")*200+200)+"$"))
		{
			if (money>=PlayerPrefs.GetInt("mines")*200+200)
			{
				PlayerPrefs.SetInt("money", money-200-PlayerPrefs.GetInt("mines")*200);
				PlayerPrefs.SetInt("mines", PlayerPrefs.GetInt("mines")+1);
			}
		}
		if (GUI.Button(new Rect(200, 110, 180, 30), "Upgrade Laser/ "+PlayerPrefs.GetInt("laser")+" "+ (PlayerPrefs.GetInt("laser")*200+200)+"$"))
		{
			if (money>=PlayerPrefs.GetInt("laser")*200+200)
			{
				PlayerPrefs.SetInt("money", money-200-PlayerPrefs.GetInt("laser")*200);
				PlayerPrefs.SetInt("laser", PlayerPrefs.GetInt("laser")+1);
			}
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
		money=PlayerPrefs.GetInt("money");
		
		// The cursor is locked whenever the menu is closed and freed while it is open.
		if (!acting)
		Screen.lockCursor=true;
		else
		Screen.lockCursor=false;
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!acting)
			{
			acting=true;
			}
			else
			{
				acting=false;
			}
		}
	}
	
	void OnConnectedToServer() {
		acting=false;
		Debug.Log("Connected!");
		// On joining, the client spawns its own player at spawnpoint and destroys the menu camera.
		Network.Instantiate(player, spawnpoint.position, new Quaternion(0,0,0,0), 0);
		Destroy(camera);

	}
	
	void OnDisconnectedFromServer(NetworkDisconnection info)
	{	
	GameObject.Find("Camera").transform.rotation=new Quaternion(GameObject.Find("Camera").transform.rotation.x, 0, 0, GameObject.Find("Camera").transform.rotation.w);
		Debug.Log("Clean up a bit after server quit");
// Removes this peer's buffered RPCs and networked objects before loading scene 0.
Network.RemoveRPCs(Network.player);
Network.DestroyPlayerObjects(Network.player);
	Application.LoadLevel(0);
}

void OnFailedToConnect(NetworkConnectionError error) {
Debug.Log("FAIL!");
Label = "Error";
}

void OnPlayerConnected(NetworkPlayer player) {
Debug.Log("Player connected from: " 
+ player.ipAddress + ":" + player.port);
}

void OnServerInitialized() {
	acting=false;
Debug.Log("Started server");
Network.Instantiate(chat, spawnpoint.position, new Quaternion(0,0,0,0), 0);
Network.Instantiate(player, spawnpoint.position, new Quaternion(0,0,0,0), 0);
}

/// <summary>
/// The server drops the leaving player's buffered RPCs and objects so they are not replayed to
/// others.
/// </summary>
void OnPlayerDisconnected(NetworkPlayer player) {
Debug.Log("Clean up after player " + player);
Network.RemoveRPCs(player);
Network.DestroyPlayerObjects(player);
}
}
