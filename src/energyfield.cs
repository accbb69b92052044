/*
 * Holds a shield's power, lowered through Damage; each FixedUpdate removes the object over the
 * network once power is below 30, and otherwise restores its starting scale and sets shield.
 */
using UnityEngine;

public class energyfield : MonoBehaviour
{
	public GUITexture meter;
	public GUIText text;
	public GameObject Player;
	private Vector3 scale;
	private int level;
	public bool mob;
	private int level2;
	float lastenerg = 9000.0f;
	public float power = 100.0f;
	public float maxpower = 100.0f;
	public bool shield = true;

	void Start ()
	{
		scale = transform.localScale;
	}

	public void Damage (float d)
	{
		power -= d;
	}
	//inner power logic
	void FixedUpdate ()
	{

		if (power < 30) {
			Network.Destroy (gameObject);
			collider.enabled = false;
			renderer.enabled = false;
		} else {
			shield = true;
			transform.localScale = scale;
		}
	}
}
