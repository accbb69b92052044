/*
 * On the owning peer, copies the saved player name into this object's TextMesh every fixed step.
 */
using UnityEngine;

public class PlayerNameLabel : MonoBehaviour {

	private string name = PlayerPrefs.GetString("name");

	void Start () {

	}

	void FixedUpdate () {
		if(networkView.isMine){
			name = PlayerPrefs.GetString("name");
			GetComponent<TextMesh>().text = name;
		}
	}
}
