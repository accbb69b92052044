/*
 * Turns the object so that its forward axis points opposite the camera's forward, using
 * Camera.main when no camera is assigned, and sets its first child's material colour every frame.
 */
using UnityEngine;

public class GlowPlaneOrient : MonoBehaviour {

	public Camera m_Camera;

	void Start()

	{

		if( !m_Camera )

		{

			m_Camera = Camera.main;

		}

	}

	void Update()

	{

		transform.rotation = Quaternion.LookRotation(-m_Camera.transform.forward, m_Camera.transform.up);

		var diff = (m_Camera.transform.position - transform.position).sqrMagnitude;

		transform.GetChild(0).renderer.material.color = new Color(0,0,0,diff*0);

	}
}
