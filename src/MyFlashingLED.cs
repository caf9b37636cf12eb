/*
 * Holds a material reference; its Start and Update bodies are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyFlashingLED : MonoBehaviour {

	public Material myMaterial;

	void Start ()
	{
	}

	void Update()
	{
	}
}
