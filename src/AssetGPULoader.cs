/*
 * Renders a given object once into a small off-screen texture from a camera placed just above it.
 * Awake must run before any PreLoadObject call, since it creates the texture.
 */
using UnityEngine;

public class AssetGPULoader : MonoBehaviour {

	public Camera activeCamera;

	RenderTexture _rt;
	
	void Awake() {
		_rt = new RenderTexture(32, 32, 24);
		_rt.Create();
		activeCamera.targetTexture = _rt;
	}


	void Start() {
	}

	public void PreLoadObject(GameObject obj) {
		SnapshotObject(obj);
	}

	void SnapshotObject(GameObject obj) {
		Vector3 pos = obj.transform.position;
		// Half a unit above the object; LookAt then points the camera straight down at it.
		pos += new Vector3(0, 0.5f, 0);
		activeCamera.transform.position = pos;
		activeCamera.transform.LookAt(obj.transform.position);
		activeCamera.targetTexture = _rt;
		activeCamera.Render();
		RenderTexture.active = _rt;
		activeCamera.targetTexture = null;
		RenderTexture.active = null;
	}

}
