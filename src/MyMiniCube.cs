/*
 * Drives small random back-and-forth motions of one cube along its move direction through its
 * MySmoothMove component. Each motion picks a random duration and a signed offset, then ping-pongs
 * from the stored location to location plus direction times offset and back again. Corner cubes do
 * not animate: the callback versions report completion straight away, and MyBump also snaps a
 * corner cube to its original location.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyMiniCube : MonoBehaviour {

	public Vector2 myXY;
	public Vector3 myXYZ;
	public Vector3 myLocation;
	public Vector3 myOriginalLocation;
	public Vector3 myMoveDirection;
	public Quaternion myRotation;
	public bool myIsInShadow;
	public MySmoothMove mySmoothMove;

	public bool myIsCorner;

	public MyMiniCube() {}

	public void MyBump(System.Action onComplete) {
		if (!myIsCorner) {
			Vector3 location = myLocation;

			float duration = Random.Range(0.5f, 1.5f);

			float maxBump = 2f;
			// Example: an offset of -1.2 with direction (0,1,0) sends the cube 1.2 units down
			// before it returns.
			float offset = Random.Range(-maxBump, maxBump);

			Vector3 newPos = myMoveDirection * offset + location;
			mySmoothMove.MyPingPongLocation(
				location, 
				newPos,
				duration,
				() => {
					onComplete();
				});
		} else {
			transform.localPosition = myOriginalLocation;
			onComplete();
		}
	}

	public void MyPulsate() {
		if (!myIsCorner) {
			Vector3 location = myLocation;

			float maxDuration = 2f;
			// Duration falls between 1 and 3 seconds, and completion is ignored.
			float duration = Random.Range(maxDuration * 0.5f, maxDuration * 1.5f);

			float maxOffset = 1f;
			float offset = Random.Range(-maxOffset, maxOffset);

			Vector3 newPos = myMoveDirection * offset + location;
			mySmoothMove.MyPingPongLocation(
				location, 
				newPos,
				duration,
				() => {});
		}
	}

	public void MyQuickPulsate(System.Action onComplete) {
		if (!myIsCorner) {
			Vector3 location = myLocation;

			float maxDuration = 1f;
			float duration = Random.Range(maxDuration * 0.5f, maxDuration * 1.5f);

			float maxOffset = 2f;
			float offset = Random.Range(-maxOffset, maxOffset);

			Vector3 newPos = myMoveDirection * offset + location;
			mySmoothMove.MyPingPongLocation(
				location, 
				newPos,
				duration,
				() => {onComplete();});
		} else {
			onComplete();
		}
	}

	public void MyStopPulsating() {
		mySmoothMove.MyStopAllMotion();
	}

	public void MyResetPosition() {
		transform.localPosition = myLocation;
	}

}
