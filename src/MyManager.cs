/*
 * Holds a scene-loaded flag and a string; the protected constructor keeps outside code from using
 * new.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MyManager : Singleton<MyManager> {

	public bool mySceneIsLoaded;

	public string myGlobalVar = "whatever";

	protected MyManager () {}
}
