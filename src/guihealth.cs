/*
 * Shows the linked health component's hp as this object's GUIText, refreshed each frame.
 */
using UnityEngine;

public class guihealth : MonoBehaviour
{
	public health plhp;
	void Start ()
	{
	
	}
	
	void Update ()
	{
		
		guiText.text = plhp.hp.ToString ();
	}
}
