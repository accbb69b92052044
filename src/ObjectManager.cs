using UnityEngine;
using System.Collections.ObjectModel;

/// <summary>
/// Holds a list of objects; nothing in this class reads or fills it.
/// </summary>
public class ObjectManager : MonoBehaviour {

	public Collection<GameObject> objects = new Collection<GameObject>();

	// Use this for initialization
	void Start () {
	
		}
	
	// Update is called once per frame
	void Update () {
	
	}
}
