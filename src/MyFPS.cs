/*
 * Shows a smoothed frames-per-second figure and the current screen resolution in a UI text every
 * frame.
 */
using UnityEngine;
using MovementEffects;
using System;
using UnityEngine.UI;

public class MyFPS : MonoBehaviour
{
	public Text myTextFPS;
    float deltaTime;

	void Update()
	{
	    // Moving average that weights each new frame time by 0.1.
	    deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	    float msec = deltaTime * 1000.0f;
	    float fps = 1.0f / deltaTime;

	    String text = string.Format("({1:0.0} fps)", msec, fps);
	    myTextFPS.text = text + " " + Screen.currentResolution;
	}
}
