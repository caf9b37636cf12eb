/*
 * Animates scale, position and rotation, plus a growing random shake, as coroutines run through
 * the MovementEffects Timing runner. Each kind of motion has a busy flag and a stored handle,
 * which MyStopAllMotion clears and kills. A request made while its flag is set skips the animation
 * and only calls onComplete. Move, rotate and ping-pong share the moving flag and handle, so only
 * one of them animates at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;

public class MySmoothMove : MonoBehaviour {

	public bool myIsScaling;
	public bool myIsMoving;
	public bool myIsShaking;

	public MovementEffects.CoroutineHandle myCoroutine_Scale;
	public MovementEffects.CoroutineHandle myCoroutine_Move;
	public MovementEffects.CoroutineHandle myCoroutine_Shake;

	Transform myTransform;

	public MyCube myCube;

	public MySmoothMove() {}

	public void MyStopAllMotion() {
		myIsScaling = myIsMoving = myIsShaking = false;
		Timing.KillCoroutines(myCoroutine_Scale);
		Timing.KillCoroutines(myCoroutine_Move);
		Timing.KillCoroutines(myCoroutine_Shake);
	}

	public void MyScale(Vector3 scale, float duration, System.Action onComplete) {
		myCoroutine_Scale = Timing.RunCoroutine(_MyScale(scale, duration, () => {
			onComplete();
		}));
	}

	public void MyRotate(Vector3 rotationDirection, float duration, System.Action onComplete) {
		// Passing the current position as the target means only the rotation animates.
		myCoroutine_Move = Timing.RunCoroutine(_MyMoveAndRotate(gameObject.transform.localPosition, rotationDirection, duration, () => {
			onComplete();
		}));
	}

	public void MyMove(Vector3 moveTo, float duration, System.Action onComplete) {
		myCoroutine_Move = Timing.RunCoroutine(_MyMoveAndRotate(moveTo, Vector3.zero, duration, () => {
			onComplete();
		}));
	}

	public void MyMoveAndRotate(Vector3 moveTo, Vector3 rotationDirection, float duration, System.Action onComplete) {
		myCoroutine_Move = Timing.RunCoroutine(_MyMoveAndRotate(moveTo, rotationDirection, duration, () => {
			onComplete();
		}));
	}

	public void MyPingPongLocation(Vector3 moveFrom, Vector3 moveTo, float duration, System.Action onComplete) {
		myCoroutine_Move = Timing.RunCoroutine(_MyPingPongLocation(moveFrom, moveTo, duration, () => {
			onComplete();
		}));
	}

	public void MyStartShaking(Vector3 origin, float timeIncrement, float magnitudeIncrement) {
		myCoroutine_Shake = Timing.RunCoroutine(_MyStartShaking(origin, timeIncrement, magnitudeIncrement));
	}

	IEnumerator<float> _MyScale(Vector3 scale, float duration, System.Action onComplete) {
		if (myTransform == null) {
			myTransform = transform;
		}
		if (!myIsScaling) {
			myIsScaling = true;
			Vector3 oldScale = myTransform.localScale;
			float timer = 0f;
			// Progress stays 1 when duration is zero or less, so the target is applied on the
			// first frame and the loop ends there.
			float progress = 1f;
			while (myIsScaling) {
				if (duration > 0f) {
					progress = Mathf.Clamp(timer / duration, 0f, 1f);
				}
				myTransform.localScale = Vector3.Lerp(oldScale, scale, progress);
				// The frame that reaches the duration first clamps progress to 1, so the last
				// frame lands exactly on the target.
				if (timer >= duration) {
					myIsScaling = false;
				}
				timer += Time.deltaTime;
				yield return 0f;
			}
		}
		onComplete();
	}

	IEnumerator<float> _MyMoveAndRotate(Vector3 moveTo, Vector3 rotationDirection, float duration, System.Action onComplete) {
		if (myTransform == null) {
			myTransform = transform;
		}
		if (!myIsMoving) {
			myIsMoving = true;
			Vector3 moveFrom = myTransform.localPosition;
			Quaternion oldRotation = myTransform.rotation;
			// Rotates by 90 degrees per unit of rotationDirection only to read the target; the
			// loop then blends from the old rotation. For example, (0,1,0) gives a quarter turn
			// about local y.
			myTransform.Rotate(90f*rotationDirection);
			Quaternion newRotation = myTransform.rotation;
			float timer = 0f;
			float progress = 1f;
			while (myIsMoving) {
				if (duration > 0f) {
					progress = Mathf.Clamp(timer / duration, 0f, 1f);
				}
				myTransform.rotation = Quaternion.Lerp(oldRotation, newRotation, progress);
				// Slerp treats the positions as vectors from the parent origin, so the path curves
				// when they differ in length or direction.
				myTransform.localPosition = Vector3.Slerp(moveFrom, moveTo, progress);
				if (timer >= duration) {
					myIsMoving = false;
				}
				timer += Time.deltaTime;
				yield return 0f;
			}
		}
		onComplete();
	}

	IEnumerator<float> _MyPingPongLocation(Vector3 moveFrom, Vector3 moveTo, float duration, System.Action onComplete) {
		if (myTransform == null) {
			myTransform = transform;
		}
		if (!myIsMoving) {
			myIsMoving = true;
			float timer = 0f;
			float progress = 1f;
			while (myIsMoving) {
				if (duration > 0f) {
					progress = Mathf.Clamp(timer / duration, 0f, 1f);
				}
				// The sine of 0..π rises to 1 at half time and falls back to 0, so the object
				// reaches moveTo midway and ends at moveFrom. For example, progress 0.25 gives
				// about 0.71.
				float pingPong = Mathf.Sin(progress * Mathf.PI);
				Vector3 position = Vector3.Lerp(moveFrom, moveTo, pingPong);
				myTransform.localPosition = position;
				if (timer > duration) {
					myIsMoving = false;
				}
				timer += Time.deltaTime;
				yield return 0f;
			}
		}
		onComplete();
	}

	int MyRandomSign() {
		if (Random.Range(0, 2) == 0) {
			return -1;
		}
		return 1;
	}

	IEnumerator<float> _MyStartShaking(Vector3 origin, float timeIncrement, float magnitudeIncrement) {

		float time = timeIncrement;
		float magnitude = magnitudeIncrement;

		myIsShaking = true;

		while (myIsShaking) {
			// Each axis gets plus or minus magnitude. Each round waits for one ping-pong, then
			// grows the time and magnitude, for example 0.1, 0.2, 0.3. That ping-pong sets the
			// shared moving flag while it runs.
			Vector3 shakeLocation = new Vector3(MyRandomSign(), MyRandomSign(), MyRandomSign()) * magnitude;
			float actualTime = Random.Range(time*0.5f, time);
			yield return Timing.WaitUntilDone(Timing.RunCoroutine(_MyPingPongLocation(origin, origin + shakeLocation, actualTime, () => {})));
			time += timeIncrement;
			magnitude += magnitudeIncrement;
		}
	}


}
