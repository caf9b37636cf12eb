/*
 * Scales the object between 1 and 1.2 and fades its Text alpha in step with it, on a 3-second
 * loop.
 */
using UnityEngine;

public class MyPulsate : MonoBehaviour {

	public MyPulsate() {}

	void Update () {
		float duration = 1.5f;
		// At 2.25 s, pingPong is 0.5, which gives scale 1.1 and alpha 0.5.
		float pingPong = Mathf.PingPong(Time.time, duration) / duration;
		float factor = Mathf.Lerp(1.0f, 1.2f, pingPong);
		transform.localScale = new Vector3(factor, factor, factor);

		var component = gameObject.GetComponent<UnityEngine.UI.Text>();
		component.color = new Color(component.color.r, component.color.g, component.color.b, pingPong);
	}
}
