using UnityEngine;

/// <summary>
/// The parts of one spinner model that MyCube styles. Where myParent is set (the carousel's
/// preview), it turns that parent about myParentSpinAxis each frame.
/// </summary>
public class MySpinner : MonoBehaviour
{
	public enum MyParentSpinAxis
	{
		x,
		y,
		z
	}

	public GameObject myLEDLights, myBearings, myCaps, myMainPiece, myThumbWheel;
	public bool myChangeThumbwheelColor;

	public GameObject myParent;
	public MyParentSpinAxis myParentSpinAxis;
	// Degrees per second.
	public float myParentSpinSpeed = 45f;

	void Update()
	{
		if (myParent != null)
		{
			Vector3 myAxis = myParentSpinAxis == MyParentSpinAxis.x ? Vector3.right : myParentSpinAxis == MyParentSpinAxis.y ? Vector3.up : Vector3.forward;
			myParent.transform.Rotate(myAxis * myParentSpinSpeed * Time.deltaTime);
		}
	}
}
