/*
 * A menu button whose click starts a server through the Interface object's interfacescript, for 5
 * connections on port 2140. It then hides the buttons of butsys.
 */
using UnityEngine;

public class menubutton_startServer : menubutton
{
	public buttonsystem12 butsys; //system to manege buttons
	public interfacescript interfacemain;
	
	void Start ()
	{
		interfacemain = GameObject.Find ("Interface").GetComponent<interfacescript> ();
		
		
	}

	protected override void Action ()
	{
		Debug.Log ("Start server button clicked");
		interfacemain.StartServer (5, 2140);
		butsys.Hide (1, butsys.button.Length);
		//hides all buttons
	}
}
