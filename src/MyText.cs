using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its Text at full alpha for myShowSeconds, then fades it out over myFadeSeconds. Hidden until
/// asked.
/// </summary>
public class MyText : MonoBehaviour {

	public float myShowSeconds = 1f;
	public float myFadeSeconds = 1f;

	Text myText;
	float myTimeLeft;

	void Awake () {
		myText = GetComponent<Text> ();
	}

	void Start () {
		MySetAlpha (0f);
	}

	public void MyAppearThenFadeOut () {
		myTimeLeft = myShowSeconds + myFadeSeconds;
		MySetAlpha (1f);
	}

	void Update () {
		if (myTimeLeft > 0) {
			myTimeLeft -= Time.deltaTime;
			MySetAlpha (Mathf.Clamp01 (myTimeLeft / myFadeSeconds));
		}
	}

	void MySetAlpha (float alpha) {
		myText.color = new Color (myText.color.r, myText.color.g, myText.color.b, alpha);
	}
}
