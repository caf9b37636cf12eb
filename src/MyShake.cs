/*
 * Shakes an object along a sine wave around the local position captured at Start. When the shake
 * ends, it restores that position and fires the optional callback. A new shake request is ignored
 * while one is running.
 */
using UnityEngine;

public class MyShake : MonoBehaviour {

	public bool myIsShaking;

	public Vector3 myOriginalPosition;
	public Vector3 myNewPosition;
	public Vector3 myShakeAmount;
	public float myShakeProgress;
	public float myShakeDuration;
	public float myShakeRevolutions;

	public MyShakeEnded myShakeEnded;

	public MyShake() {}

	void Start () {
		myOriginalPosition = transform.localPosition;
	}

	public void MyShakeObject(Vector3 amount, float duration, float revolutions) {
		if (!myIsShaking) {
			myShakeProgress = 0f;
			myShakeAmount = amount;
			myShakeDuration = duration;
			myShakeRevolutions = revolutions;
			myIsShaking = true;
		}
	}

	void Update () {
		if (myIsShaking) {
			myShakeProgress += Time.deltaTime;
			// Example: a duration of 1 with 3 revolutions gives three full sine cycles, each
			// offsetting every axis by up to the amount given.
			float factor = Mathf.Sin(myShakeProgress*2*Mathf.PI*myShakeRevolutions / myShakeDuration);
			myNewPosition = new Vector3(myOriginalPosition.x + factor * myShakeAmount.x, 
				myOriginalPosition.y + factor * myShakeAmount.y, 
				myOriginalPosition.z + factor * myShakeAmount.z);
			transform.localPosition = myNewPosition;
		}
		if (myIsShaking && myShakeProgress > myShakeDuration) {
			myIsShaking = false;
			transform.localPosition = myOriginalPosition;
			if (myShakeEnded != null) {
				myShakeEnded();
			}
		}
	}

	public delegate void MyShakeEnded();

}
