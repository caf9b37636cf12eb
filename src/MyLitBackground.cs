/*
 * At start, places a background quad 100 units in front of the main camera and sizes it to cover
 * the view at that depth, rounded up to whole units. It then puts two lights with a range of 400
 * at the quad's top and bottom edges, 50 units nearer than the quad.
 */
using UnityEngine;

public class MyLitBackground : MonoBehaviour
{
	public GameObject myBG;
	public Light myTopLight;
	public Light myBottomLight;

	// Start is called before the first frame update
	void Start()
	{
		float distance = 100f;
		float diff = 50;
		float range = 400.0f;

		myBG.transform.localPosition = Camera.main.ScreenToWorldPoint( new Vector3( Screen.width / 2 , Screen.height / 2 , distance ) );

		myTopLight.range = range;
		myBottomLight.range = range;

		// Example: a 60° field of view at distance 100 gives a height of about 115.47, which
		// rounds up to 116; at a 16:9 aspect the width is about 205.28, which rounds up to 206.
		float quadHeight =  2.0f * Mathf.Tan( 0.5f * Camera.main.fieldOfView * Mathf.Deg2Rad ) * distance;
		float quadWidth = quadHeight * Camera.main.aspect;

		quadHeight = Mathf.Ceil( quadHeight );
		quadWidth = Mathf.Ceil( quadWidth );

		myBG.transform.localScale = new Vector3( quadWidth , quadHeight , 1 );

		// The lights sit at half the rounded height above and below centre, at z = 50, so they
		// light the quad from in front near its edges.
		myTopLight.transform.localPosition = new Vector3(
			0 ,
			quadHeight / 2 ,
			-diff + distance
			);
		myBottomLight.transform.localPosition = new Vector3(
			0 ,
			-quadHeight / 2 ,
			-diff + distance
			);
	}
}
