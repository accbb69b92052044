using UnityEngine;
using System.Collections.ObjectModel;

/// <summary>
/// Keeps parallel lists of players, names and name tags; index i refers to the same player in each
/// list.
/// </summary>
class playeruchet : MonoBehaviour {

	public int mine;
	public Collection<GameObject> players=new Collection<GameObject>();
	public Collection<string> names=new Collection<string>();
	public Collection<GameObject> texts=new Collection<GameObject>();
	public Object textex;
	private Object text;
	
	void FixedUpdate () {
	
		for (int i=0;i<players.Count;i++)
		{
			// Tags follow players every fixed step, which needs texts to have at least as many
			// entries as players.
			texts[i].transform.position=players[i].transform.position;
		}
	}
	
	
	public void AddPlayer(GameObject player, string name)
	{
		players.Add(player);
		Debug.Log("Added player");
		names.Add(name);
		Debug.Log("Added name"+name);
		Debug.Log(players[players.Count-1].transform.position+name);
		texts.Add(Network.Instantiate(textex, players[players.Count-1].transform.position, Quaternion.Euler(90,0,0), 900) as GameObject);
	}
	
	/// <summary>
	/// i is one-based; the player's name and tag go with it, so later tags keep their players.
	/// </summary>
	public void DeletePlayer(int i)
	{
		players.RemoveAt(i-1);
		names.RemoveAt(i-1);
		Network.Destroy(texts[i-1]);
		texts.RemoveAt(i-1);

		for (int a=i-1;a<players.Count;a++)
		{
			// Each player after the removed one moves down one id.
			players[a].GetComponent<multiplayercontroller>().myId--;
		}
	}
}
