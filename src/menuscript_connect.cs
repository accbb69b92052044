/*
 * A connect button with an IP text field. Start prefills the field with the LastIP saved by
 * interfacescript. A click connects to that address on port 2140.
 */
using UnityEngine;

public class menuscript_connect : menubutton
{
	public interfacescript interfacemain;
	public buttonsystem12 butsys;
	public Rect rect2;
	public string IP;
	public GUIStyle style2;
	
	void Start ()
	{
		//getting latest ip to connect
		IP = PlayerPrefs.GetString ("LastIP");
		
		interfacemain = GameObject.Find ("Interface").GetComponent<interfacescript> ();
	}
	
	protected override void OnGUI ()
	{
		// The field is drawn whether or not shown is set, and input is capped at 100 characters.
		IP = GUI.TextField (new Rect (rect.x * Screen.width / 100f, rect.y * Screen.height / 100f - rect.width * Screen.height / 100f,
                rect.width * Screen.width / 100f, 20), IP, 100, style2);
		//textfield for input
		if (shown == true) {
			if (GUI.Button (new Rect (rect.x * Screen.width / 100f, rect.y * Screen.height / 100f, rect.width * Screen.width / 100f, rect.height * Screen.height / 100f), label, style)) {
				//connection
				interfacemain.ConnectToServer (IP, 2140);

				
			}
		}
	}
}
