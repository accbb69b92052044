/*
 * Base for menu buttons: OnGUI draws a button while shown and calls Action on a click. rect holds
 * screen percentages, so (10,20,30,5) on 800x600 becomes x 80, y 120, width 240, height 30.
 */
using UnityEngine;

public class menubutton : MonoBehaviour
{
	public GUIStyle style;
	public int speed;
	public Rect rect;
	public string label;
	public bool shown = true;
	public bool activated = true;
	
	void Start ()
	{
		
	}
	
	public void Hide ()
	{
		shown = false;
	}
	public void Show ()
	{
		shown = true;
		activated = true;
	}
	
	protected virtual void Action ()
	{
	
	}
	
	protected virtual void OnGUI ()
	{ //just draw button if there is desire to do so
		if (shown == true) {
			if (GUI.Button (new Rect (rect.x * Screen.width / 100f, rect.y * Screen.height / 100f, rect.width * Screen.width / 100f, rect.height * Screen.height / 100f), label, style)) {
				Action ();
			}
		}
	}

}
