/*
 * Shows the kills count as this object's GUIText every physics step; projectiles change kills
 * directly.
 */
using UnityEngine;

public class killcounter : MonoBehaviour
{
	public int kills;
	void Start ()
	{
	
	}
	
	void FixedUpdate ()
	{
		this.guiText.text = kills.ToString ();
		
	}
}
