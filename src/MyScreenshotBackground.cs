/*
 * At start, fills the screen width with numDivisions vertical strips cloned from a template. Each
 * strip sits 500 units in front of the main camera and starts its colour animation at a different
 * point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyScreenshotBackground : MonoBehaviour {

	public GameObject myScreenshotBackground;

	public List<GameObject> myDivisions;
	public GameObject myDivision;

	public Animator myAnimator;

	public int numDivisions;
	public float myFactor;

	public MyScreenshotBackground() {}

	void Start () {
		for (int index=0;index<numDivisions;++index) {
			GameObject obj = Instantiate(myDivision);
			obj.transform.parent = transform;
			MyOrientBackground(obj, index, numDivisions);
			Animator objAnimator = obj.GetComponent<Animator>();
			// Normalised start times stagger the strips: with 4 strips, they start at 0, 0.25, 0.5
			// and 0.75.
			objAnimator.Play("Color Animation", 0, (float)index/(float)numDivisions);
		}
	}

	void MyOrientBackground(GameObject quad, float num, float divisions) {
		float distFromCamera = 500f;
		quad.transform.LookAt(Camera.main.transform);
		float stripWidth = Screen.width/divisions;
		// Strip 0 of 4 on a 1080-pixel screen is centred at x 135 and is 270 wide.
		quad.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(num*stripWidth+stripWidth/2, Screen.height/2f, distFromCamera));
		float height = myFactor * Mathf.Tan(0.5f * Camera.main.fieldOfView * Mathf.Deg2Rad) * distFromCamera;
		quad.transform.localScale = new Vector3(stripWidth, height, 1);
	}
}
