using UnityEngine;
/// <summary>
/// Five-line chat; index 0 is newest, and the whole history is sent to other peers after each
/// entry.
/// </summary>
public class chatscript : MonoBehaviour {

	/// <summary>
	/// Fixed at 5 entries; the shift loops and the RPC assume exactly 5.
	/// </summary>
	public string[] chat = new string[5];

	public string chatstring = string.Empty;

	void OnGUI(){

		// Don't add anything if they didn't enter a chat ...

		if(chatstring != string.Empty && Input.GetKeyUp(KeyCode.Tab)){

			// Move up the lines

			for(int i = 4; i > 0; i--){

				// Moves lines from the bottom up so none is overwritten before it is copied.
				chat[i] = chat[i-1];

			}

	

			// Add the new entry

			chat[0] = chatstring;

			// Clear out the chatstring

			chatstring = string.Empty;

			print ("SendingData");

			// All five lines are sent so receivers replace their history in full.
			networkView.RPC("OnReceiveStatechat", RPCMode.Others, chat[0],chat[1],chat[2],chat[3],chat[4]);

		}



		chatstring = GUI.TextField(new Rect(10,Screen.height - 50,180,20),chatstring);




		if(GUI.Button(new Rect(190,Screen.height - 50,100,20),"Send")){


		


			// Don't add anything if they didn't enter a chat ...

		if(chatstring != string.Empty){

			// Move up the lines

			for(int i = 4; i > 0; i--){

				chat[i] = chat[i-1];

			}

			// Add the new entry

			chat[0] = PlayerPrefs.GetString("name") + ": " + chatstring;

			// Clear out the chatstring

			chatstring = string.Empty;

			print ("SendingData");

			networkView.RPC("OnReceiveStatechat", RPCMode.Others, chat[0],chat[1],chat[2],chat[3],chat[4]);

		}

		}



		// Line 0 is drawn lowest, and each older line is 20 pixels higher.
		for(var i = 0; i < 5; i ++)GUI.Label(new Rect(0, Screen.height - 70 - (i * 20), 2000, 20), chat[i]);

	}

	[RPC]

	public void OnReceiveStatechat(string ch0, string ch1, string ch2, string ch3, string ch4){

		print ("SentData");

		

		chat[0] = ch0;

		chat[1] = ch1;

		chat[2] = ch2;

		chat[3] = ch3;

		chat[4] = ch4;
		
	}

	void Start () {

	// Fills the lines with empty strings so labels and RPCs do not get null.
	for(var i = 0; i < 5; i ++)chat[i] = string.Empty;

	}

	

	// Update is called once per frame

	public void Update () {

		// Tab submits too, adding the name prefix like the Send button.
		if(Input.GetKeyUp(KeyCode.Tab)){

			// Don't add anything if they didn't enter a chat ...

		if(chatstring != string.Empty){

			// Move up the lines

			for(int i = 4; i > 0; i--){

				chat[i] = chat[i-1];

			}

			// Add the new entry

			chat[0] = PlayerPrefs.GetString("name") + ": " + chatstring;

			// Clear out the chatstring

			chatstring = string.Empty;

			print ("SendingData");

			networkView.RPC("OnReceiveStatechat", RPCMode.Others, chat[0],chat[1],chat[2],chat[3],chat[4]);

		}

		}



	}

}
