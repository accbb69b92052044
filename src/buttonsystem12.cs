using UnityEngine;

/// <summary>
/// Shows or hides a range of menubuttons.
/// </summary>
public class buttonsystem12 : MonoBehaviour {

	public menubutton[] button;

	public KeyCode button1;

	

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// first and last are 1-based and inclusive: Show(2, 4) affects indexes 1 to 3.
	/// </summary>
	public void Show(int first, int last){
	
	for(int i = first -1; i < last ; i ++){
		button[i].Show();
	}
}
public void Hide (int first, int last){
	for(int i = first-1; i < last; i++){
		button[i].Hide();
	}
}
}
