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
	/// num1 and num2 are 1-based and inclusive: Show(2, 4) affects indexes 1 to 3.
	/// </summary>
	public void Show(int num1, int num2){
	
	for(int i = num1 -1; i < num2 ; i ++){
		button[i].Show();
	}
}
public void Hide (int num1, int num2){
	for(int i = num1-1; i < num2; i++){
		button[i].Hide();
	}
}
}
