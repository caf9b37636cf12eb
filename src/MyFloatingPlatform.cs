/*
 * Moves an object slowly down in local space and sends it back to the top when it falls past y =
 * -1. MySetPositionAnywhere picks a random x and y in [-1, 1], and z is always 1.
 */
using UnityEngine;

public class MyFloatingPlatform : MonoBehaviour
{
	private Vector3 myPosition;

	public float myRandomX()
	{
		return Random.Range( -1.0f , 1.0f );
	}

	public float myRandomY()
	{
		return Random.Range( -1.0f , 1.0f );
	}

	public float myRandomZ()
	{
		return 1.0f;
	}

	public void MySetPositionAnywhere()
	{
		myPosition = new Vector3( myRandomX() , myRandomY() , myRandomZ() );
	}

	public void MySetPositionAtTop()
	{
		myPosition = new Vector3( myRandomX() , 1.0f , myRandomZ() );
	}

	void Update()
	{
		myPosition.y -= Time.deltaTime * 0.1f;
		// The object falls 0.1 units a second, so a full drop from 1 to -1 takes about 20 seconds
		// before it is sent back to y = 1 with a new random x.
		if ( myPosition.y < -1.0f )
		{
			MySetPositionAtTop();
		}
		transform.localPosition = myPosition;
	}
}
