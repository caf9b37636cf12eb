/*
 * Makes an object fall after a delay. MyShouldDropAfterTime arms the drop with a delay and picks a
 * random spin axis. After that, other code calls MyUpdate every frame: it counts the delay, then
 * moves the object down in world space by a step that grows with the square of the time spent
 * falling, and spins it if asked. MyReset clears all the timing and flags so the object stays put.
 */
using UnityEngine;

public class MyGravityDrop : MonoBehaviour
{
	private Vector3 myRotation;
	public float myStartTimer;
	public float myStartTime;
	public float myDropTime;
	public bool myStarted;
	public bool myShouldDrop;
	public bool myShouldRotate;
	private GameObject myGameObject;

	private void Awake()
	{
		myGameObject = gameObject;
	}

	public void MyShouldDropAfterTime( float time , bool shouldRotate )
	{
		myStartTimer = 0.0f;
		myStartTime = time;
		myShouldDrop = true;
		myShouldRotate = shouldRotate;
		float friction = 1;
		// Each axis component is drawn from [-1, 1], so the spin axis points in a random
		// direction, while the spin speed is fixed at 50 degrees a second.
		myRotation = new Vector3( Random.Range( -friction , friction ) , Random.Range( -friction , friction ) , Random.Range( -friction , friction ) );
	}

	public void MyReset()
	{
		myStartTimer = 0.0f;
		myStartTime = 0.0f;
		myDropTime = 0.0f;
		myStarted = false;
		myShouldDrop = false;
		myShouldRotate = false;
	}

	public void MyUpdate()
	{
		// The fall begins on the first frame where the counted delay reaches the requested time;
		// myStarted then stays true until MyReset.
		if ( myStartTimer >= myStartTime && !myStarted && myShouldDrop )
		{
			myStarted = true;
		}
		if ( myStarted )
		{
			float mass = 0.0f;
			if ( myShouldRotate )
			{
				transform.Rotate( myRotation , 50.0f * Time.deltaTime );
			}
			float initialVelocity = 0f;
			float acceleration = 5f;
			// Moves down at 5·t² units a second, with t the time since the fall began, so speed keeps
			// increasing; e.g. at t=1 s it falls 5 units a second.
			mass -= ( initialVelocity * myDropTime + acceleration * (float)System.Math.Pow( myDropTime , 2 ) ) * Time.deltaTime;
			// myDropTime is advanced after the step, so the first falling frame moves by zero and
			// the motion starts smoothly.
			myDropTime += (float)Time.deltaTime;
			Vector3 position = myGameObject.transform.position;
			position.y += mass;
			myGameObject.transform.position = position;
		}
		if ( myShouldDrop )
		{
			// The delay timer keeps running after the fall has begun, but once myStarted is true
			// it has no further effect.
			myStartTimer += (float)Time.deltaTime;
		}
	}
}
