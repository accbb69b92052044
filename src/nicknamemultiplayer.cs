using UnityEngine;

/// <summary>
/// Holds a public name field and has no behaviour.
/// </summary>
public class nicknamemultiplayer : MonoBehaviour {

	public string name;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
