/*
 * On start, begins loading the scene named MainScene asynchronously from a coroutine; the loaded
 * scene replaces the current one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MySceneLoader : MonoBehaviour {

	public MySceneLoader() {}

	void Start() {
		StartCoroutine(LoadMainScene());
	}

	IEnumerator LoadMainScene () {
		SceneManager.LoadSceneAsync("MainScene");
		yield return null;
	}

}
