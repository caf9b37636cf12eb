/*
 * Keeps this object centred in front of the main camera every frame, at the depth taken from its
 * starting local z, and scales it so a unit quad exactly fills the camera's view at that depth.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyFloatingBackground : MonoBehaviour
{
	public List<GameObject> myFloatingPlatforms;
	public float myFactor;
	public float myDistance;

	void Start()
	{
		myDistance = transform.localPosition.z;
	}

	// Update is called once per frame
	void Update()
	{
		transform.position = Camera.main.ScreenToWorldPoint( new Vector3( Screen.width / 2f , Screen.height / 2f , myDistance ) );
		// This is the height of the view at that depth, 2·tan(fov/2)·distance; e.g. a 60° field of
		// view at distance 10 gives about 11.55 units.
		float quadHeight = 2.0f * Mathf.Tan( 0.5f * Camera.main.fieldOfView * Mathf.Deg2Rad ) * myDistance;
		float quadWidth = quadHeight * Camera.main.aspect;
		transform.localScale = new Vector3( quadWidth , quadHeight , 1 );
	}
}
