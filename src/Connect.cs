/*
 * Drives a network menu: while disconnected it shows IP, port and name fields with buttons to join
 * or host, and once connecting or connected it shows the status and a Disconnect button. The last
 * IP and the name are kept in PlayerPrefs, read in Start and written when a button is pressed.
 * Unity's network callbacks then spawn the player at spawnpoint (on the server, the chat object as
 * well), and on disconnect they clear this peer's RPCs and objects and reload scene 0.
 */
using UnityEngine;

public class Connect : MonoBehaviour {

	public string Label = "Normal";

	public string connectToIP = "192.168.0.1";

	public int connectPort = 25001;

	public GameObject camera;

	public int num; // Here it's possible to change the maximum number of players

	public Transform spawnpoint;

	public Object chat;

	private int group;

	public Object player;

	public string name;

	public void Start () {

		Network.sendRate = 100;

		connectToIP = PlayerPrefs.GetString("LastIP");

		name = PlayerPrefs.GetString("name");

	}

	public void OnGUI () {

		if(Network.peerType == NetworkPeerType.Disconnected){

			GUILayout.Label(Label);

			connectToIP = GUILayout.TextField(connectToIP, GUILayout.MinWidth(100));

			int port;
			// The port field is parsed again on every GUI pass; text that is not an integer, such
			// as an empty field, leaves connectPort unchanged.
			if(int.TryParse(GUILayout.TextField(connectPort.ToString()), out port)) connectPort = port;

			// The name input is capped at 16 characters.
			name = GUILayout.TextField(name,16, GUILayout.MinWidth(100));
			GUILayout.BeginVertical();

			if(GUILayout.Button("Connect as client")){

				PlayerPrefs.SetString("name", name);

				// We may need to specify a port.  A port is what the server listens for

				Network.Connect(connectToIP, connectPort);
				// LastIP is saved right after the connect call, before the outcome is known, so an
				// address that fails is also remembered.
				PlayerPrefs.SetString("LastIP", connectToIP);
			}

			if(GUILayout.Button("Start Server")){

				PlayerPrefs.SetString("name", name);

				// We may need to specify a port.  A port is what the server listens for

				Network.InitializeSecurity();
				// num is passed here as the connection limit.
				Network.InitializeServer (num, connectPort);

			}

			GUILayout.EndVertical();

		}else{

			if(Network.peerType == NetworkPeerType.Connecting)

				GUILayout.Label("Connection status: Connecting");

			else if(Network.peerType == NetworkPeerType.Client){

				GUILayout.Label("Connection status: Client!");

				// A client's connections hold only the server, so index 0 is the server.
				GUILayout.Label("Ping to server: "+Network.GetAveragePing(Network.connections[0]) );

			}else if(Network.peerType == NetworkPeerType.Server){

				GUILayout.Label("Connection status: Server!");

				GUILayout.Label("Connections: "+Network.connections.Length);

			}

			// The button is not drawn while the cursor is locked, so Disconnect is offered only
			// with a free cursor.
			if(!Screen.lockCursor && GUILayout.Button ("Disconnect")) {

				Network.Disconnect(200);

			}

		}

	}

	public void OnConnectedToServer() {

		print("Connected!");

		Network.Instantiate(player, spawnpoint.position, new Quaternion(0,0,0,0), 0);

		Destroy(camera);

	}

	public void OnDisconnectedFromServer(NetworkDisconnection info) {

		// Keeps only the x and w components of the Camera object's rotation and sets y and z to
		// zero.
		GameObject.Find("Camera").transform.rotation = new Quaternion(GameObject.Find("Camera").transform.rotation.x,0,0,GameObject.Find("Camera").transform.rotation.w);

		// Assuming we at least want to remove all RPC calls from the players

		Debug.Log("Clean up a bit after server quit");

		Network.RemoveRPCs(Network.player);

		Network.DestroyPlayerObjects(Network.player);

		Application.LoadLevel(0);

	}

	public void OnFailedToConnect(NetworkConnectionError error) {
		print("FAIL!");
		Label = "Error";
	}

	public void OnPlayerConnected(NetworkPlayer player) {

		Debug.Log("Player connected from: " + player.ipAddress +":" + player.port);

	}

	public void OnServerInitialized() {

		Debug.Log("Started server");

		Network.Instantiate(player, spawnpoint.position, new Quaternion(0,0,0,0), 0);
		Network.Instantiate(chat, spawnpoint.position, new Quaternion(0,0,0,0), 0);
	}

	public void OnPlayerDisconnected(NetworkPlayer player) {

		Debug.Log("Clean up after player " + player);

		Network.RemoveRPCs(player);

		Network.DestroyPlayerObjects(player);

	}

	public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info) {
	}
}
