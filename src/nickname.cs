using UnityEngine;

/// <summary>
/// Shows the locally saved player name on this object's text mesh.
/// </summary>
public class nickname : MonoBehaviour {

	private string name;

	// Use this for initialization
	void Start () {
		// Only the owner sets the text, so other peers keep the text mesh's default.
		if (networkView.isMine)
			{name=PlayerPrefs.GetString("name");
			GetComponent<TextMesh>().text=name;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
