/*
 * Turns mouse input in the editor, or touch input on a device, into MyLocation bit-flag values and
 * a rotational swipe around the screen centre. Other code calls MyUpdate once a frame. It chooses
 * the input source, and both sources feed MyCheckFor_MouseOrTouch, which measures the pointer from
 * the screen centre, ignores a central dead zone while playing, skips presses over UI tagged
 * "MyUI", updates mySwipeStatus and myDeltaAngle, and returns quadrant flags. Results other than
 * None are added to myInputQueue, which callers read with MyGetAndClearFirstQueueItem and test
 * with the MyInputIs helpers. The P key toggles a time-scale pause.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MyInput : MonoBehaviour
{
	public List<MyLocation> myInputQueue;
	/// <summary>
	/// Each value is a single bit, so a quadrant is returned as two bits ORed together. None is bit
	/// 1, not zero, and results are built by ORing onto None, so they carry that bit too; e.g. a
	/// release at top right is 1|64|128 = 193.
	/// </summary>
	public enum MyLocation
	{
		None = 1 << 0 ,
		TouchDown_Left = 1 << 1 ,
		TouchDown_Right = 1 << 2 ,
		TouchDown_Top = 1 << 3 ,
		TouchDown_Bottom = 1 << 4 ,
		TouchUp_Left = 1 << 5 ,
		TouchUp_Right = 1 << 6 ,
		TouchUp_Top = 1 << 7 ,
		TouchUp_Bottom = 1 << 8 ,
		Swipe_Up = 1 << 9 ,
		Swipe_Down = 1 << 10 ,
		Swipe_Left = 1 << 11 ,
		Swipe_Right = 1 << 12 ,
		Swipe_Clockwise = 1 << 13 ,
		Swipe_CounterClockwise = 1 << 14 ,
	};

	/// <summary>
	/// Started and Ended are only held for one call, because the status is reset to None at the
	/// start of every check.
	/// </summary>
	public enum MySwipeStatus
	{
		None = 0 ,
		Started = 1 ,
		InProgress = 2 ,
		Ended = 3
	}

	public MyCube myCube;
	public MyGameManager myGameManager;
	public MySwipeStatus mySwipeStatus = MySwipeStatus.None;
	public float mySwipeAmount = 0;
	public bool myMouseUp = false;
	public bool myMouseDown = false;
	public bool myMouseMoved = false;
	public bool myMouseHeldDown = false;
	private bool myMouseIsMovingX = false;
	private bool myMouseIsMovingY = false;
	private bool mySwipeMoved = false;
	private bool myTouchStartedOffAButton = false;
	public Vector2 myPreviousPosition;
	public Vector2 myTouchPosition = new Vector2( 0 , 0 );
	public float myDeltaAngle = 0;

	// Start is called before the first frame update
	void Start()
	{
		myGameManager = Singleton<MyGameManager>.Instance;
		myInputQueue = new List<MyLocation>();
		myCube = Singleton<MyCube>.Instance;
	}

	/// <summary>
	/// Only ancestors are checked, not childObject itself, and the search goes up to the root
	/// before giving up.
	/// </summary>
	static GameObject FindParentWithTag( GameObject childObject , string tag )
	{
		Transform t = childObject.transform;

		while ( t.parent != null )
		{
			if ( t.parent.tag == tag )
			{
				return t.parent.gameObject;
			}
			t = t.parent.transform;
		}

		return null; // Could not find a parent with given tag.
	}

	/// <summary>
	/// Only the topmost UI raycast hit counts; a "MyUI" tag lower in the hit list is ignored.
	/// </summary>
	bool WasJustAButton( Vector3 position )
	{
		var pointer = new PointerEventData( EventSystem.current );
		pointer.position = position;
		var raycastResults = new List<RaycastResult>();
		EventSystem.current.RaycastAll( pointer , raycastResults );

		// True if the first hit object or one of its parents has the tag "MyUI"
		if ( raycastResults.Count > 0 )
		{
			GameObject firstResult = raycastResults[0].gameObject;
			GameObject parentWithMyUITag = FindParentWithTag( firstResult , "MyUI" );
			if ( parentWithMyUITag || firstResult.tag == "MyUI" )
			{
				return true;
			}
		}
		return false;
	}

	private MyLocation MyGetInputLocationWithLocation_TouchUp( Vector3 location )
	{
		var foundLocation = MyLocation.None;
		// Screen.width / 2 is integer division; with a width of 1081 the split is at 540, so an x
		// of 540.5 counts as right.
		if ( location.x > Screen.width / 2 )
		{
			foundLocation |= MyLocation.TouchUp_Right;
		}
		else
		{
			foundLocation |= MyLocation.TouchUp_Left;
		}

		if ( location.y > Screen.height / 2 )
		{
			foundLocation |= MyLocation.TouchUp_Top;
		}
		else
		{
			foundLocation |= MyLocation.TouchUp_Bottom;
		}
		return foundLocation;
	}

	private MyLocation MyGetInputLocationWithLocation_TouchDown( Vector3 location )
	{
		var foundLocation = MyLocation.None;
		if ( location.x > Screen.width / 2 )
		{
			foundLocation |= MyLocation.TouchDown_Right;
		}
		else
		{
			foundLocation |= MyLocation.TouchDown_Left;
		}

		if ( location.y > Screen.height / 2 )
		{
			foundLocation |= MyLocation.TouchDown_Top;
		}
		else
		{
			foundLocation |= MyLocation.TouchDown_Bottom;
		}
		return foundLocation;
	}
	/// <summary>
	/// The Mouse X and Mouse Y axes are non-zero only when the mouse moved this frame, and a move
	/// is counted only while the left button is held.
	/// </summary>
	private MyLocation MyCheckFor_Mouse()
	{
		var touchPosition = (Vector2)Input.mousePosition;
		bool wasAButton = WasJustAButton( Input.mousePosition );

		myMouseDown = Input.GetMouseButtonDown( 0 );
		myMouseUp = Input.GetMouseButtonUp( 0 );
		myMouseHeldDown = Input.GetMouseButton( 0 );
		myMouseIsMovingX = Input.GetAxis( "Mouse X" ) != 0;
		myMouseIsMovingY = Input.GetAxis( "Mouse Y" ) != 0;
		myMouseMoved = myMouseHeldDown && ( myMouseIsMovingX || myMouseIsMovingY );
		return MyCheckFor_MouseOrTouch( touchPosition , wasAButton , myMouseUp , myMouseDown , myMouseMoved );
	}

	private MyLocation MyCheckFor_Touch()
	{
		if ( Input.touchCount > 0 )
		{
			// Only the most recent touch is read; earlier simultaneous touches are ignored.
			Touch touch = Input.GetTouch( Input.touchCount - 1 );
			Vector2 touchPosition = touch.position;
			bool wasAButton = WasJustAButton( touchPosition );

			bool myTouchDown = touch.phase == TouchPhase.Began;
			bool myTouchUp = touch.phase == TouchPhase.Ended;
			bool myTouchMoved = touch.phase == TouchPhase.Moved;
			return MyCheckFor_MouseOrTouch( touchPosition , wasAButton , myTouchUp , myTouchDown , myTouchMoved );
		}
		// Cache the most recent sensed touch/mouse location
		return MyCheckFor_MouseOrTouch( myTouchPosition + new Vector2( Screen.width / 2f , Screen.height / 2f ) , false , false , false , false );
	}

	private MyLocation MyCheckFor_MouseOrTouch( Vector2 touchPosition , bool wasJustAButton , bool touchUp , bool touchDown , bool moved )
	{
		var foundLocation = MyLocation.None;
		Vector2 screenCenter = new Vector2( Screen.width / 2f , Screen.height / 2f );
		// From here on, myTouchPosition holds a pixel offset from the screen centre, not a screen
		// coordinate.
		myTouchPosition = touchPosition - screenCenter;

		// The dead-zone radius scales with screen height: 60 pixels at a height of 1024 and 120 at
		// a height of 2048.
		float deadZoneRadiusAmount = 60.0f * Screen.height / 1024;

		float magnitude = Vector3.Magnitude( (Vector3)myTouchPosition );
		mySwipeStatus = MySwipeStatus.None;

		// IF WE ARE PLAYING AND TOUCHING A BALL SHOW NOTHING
		if ( myGameManager.myGameStatus == MyGameManager.MyGameStatus.Playing && magnitude <= deadZoneRadiusAmount )
		{
			// Inside the dead zone the previous position is still updated, so a swipe that leaves
			// the zone does not jump in angle.
			myPreviousPosition = myTouchPosition;
			return MyLocation.None;
		}

		// OTHERWISE NOT IN A BUTTON
		if ( wasJustAButton == false )
		{
			// A press starts a new swipe, records its start point, and marks the gesture as having
			// begun away from a button.
			if ( touchDown )
			{
				mySwipeStatus = MySwipeStatus.Started;
				myPreviousPosition = myTouchPosition;
				mySwipeMoved = false;
				myTouchStartedOffAButton = true;
			}

			if ( moved && myTouchStartedOffAButton )
			{
				mySwipeStatus = MySwipeStatus.InProgress;
				// This is the signed angle from the previous to the current centre offset:
				// positive when the pointer turns counter-clockwise around the centre, negative
				// when it turns clockwise.
				var angle = MyAngleBetweenVector2( myPreviousPosition , myTouchPosition );
				var avgLocation = Vector2.Lerp( myPreviousPosition , myTouchPosition , 0.5f );
				var screenArea = 90.0f * Screen.height / 1024;
				// The angle is weighted by how far the motion is from the centre, relative to 90
				// pixels at a height of 1024; e.g. a point 180 pixels out with a 2° turn gives
				// myDeltaAngle 4.
				var ratio = avgLocation.magnitude / screenArea;
				mySwipeMoved = true;
				myDeltaAngle = angle * ratio;
			}

			// A release ends the swipe only if it moved; after a tap with no movement,
			// myTouchStartedOffAButton stays true.
			if ( touchUp && mySwipeMoved )
			{
				myTouchStartedOffAButton = false;
				mySwipeStatus = MySwipeStatus.Ended;
			}

			// A release reports its TouchUp quadrant; every other case reports the TouchDown
			// quadrant, including moves and frames with no press at all.
			foundLocation = touchUp ? MyGetInputLocationWithLocation_TouchUp( touchPosition ) : MyGetInputLocationWithLocation_TouchDown( touchPosition );
		}
		myPreviousPosition = myTouchPosition;
		return foundLocation;
	}

	private MyLocation MyGeneric_CheckForSwipe( Vector3 start , Vector3 finish )
	{
		// The threshold is 5% of the shorter screen side; e.g. 1080×1920 gives 54 pixels. A change
		// of (80, -30) is then Swipe_Right with mySwipeAmount 80, and equal x and y changes are
		// treated as vertical.
		float swipeRadius = Mathf.Min( Screen.width , Screen.height ) * 0.05f;
		Vector3 delta = new Vector3( Mathf.Abs( finish.x - start.x ) , Mathf.Abs( finish.y - start.y ) , Mathf.Abs( finish.z - start.z ) );

		Vector3 change = finish - start;
		MyLocation foundLocation = MyLocation.None;

		if ( delta.x > delta.y )
		{ // X
			if ( change.x > swipeRadius )
			{
				foundLocation |= MyLocation.Swipe_Right;
			}
			if ( change.x < -swipeRadius )
			{
				foundLocation |= MyLocation.Swipe_Left;
			}
			mySwipeAmount = Mathf.Abs( change.x );
		}
		else
		{ // Y
			if ( change.y > swipeRadius )
			{
				foundLocation |= MyLocation.Swipe_Up;
			}
			if ( change.y < -swipeRadius )
			{
				foundLocation |= MyLocation.Swipe_Down;
			}
			mySwipeAmount = Mathf.Abs( change.y );
		}

		return foundLocation;
	}

	/// <summary>
	/// This removes and returns the last item added, so the queue is read newest first; it returns
	/// None when the queue is empty.
	/// </summary>
	public MyLocation MyGetAndClearFirstQueueItem()
	{
		if ( myInputQueue.Count > 0 )
		{
			var lastItemIndex = myInputQueue.Count - 1;
			var swipe = this.myInputQueue[lastItemIndex];
			this.myInputQueue.RemoveAt( lastItemIndex );
			return swipe;
		}
		return MyLocation.None;
	}

	public void MyClearInputQueue()
	{
		this.myInputQueue.Clear();
	}

	public bool MyInputIs_SwipeUp( MyLocation location )
	{
		return MyInputIncludes( location , MyLocation.Swipe_Up );
	}

	public bool MyInputIs_SwipeDown( MyLocation location )
	{
		return MyInputIncludes( location , MyLocation.Swipe_Down );
	}

	public bool MyInputIs_SwipeLeft( MyLocation location )
	{
		return MyInputIncludes( location , MyLocation.Swipe_Left );
	}

	public bool MyInputIs_SwipeRight( MyLocation location )
	{
		return MyInputIncludes( location , MyLocation.Swipe_Right );
	}

	public bool MyInputIs_TouchUp_Top( MyLocation location )
	{
		return MyInputIncludes( location , MyLocation.TouchUp_Top );
	}

	public bool MyInputIs_TouchUp_Anywhere( MyLocation location )
	{
		return MyInputIncludes( location , MyLocation.TouchUp_Top ) || MyInputIncludes( location , MyLocation.TouchUp_Bottom );
	}

	public bool MyInputIs_TouchUp_BottomLeft( MyLocation location )
	{
		return MyInputIncludes( location , MyLocation.TouchUp_Bottom ) && MyInputIncludes( location , MyLocation.TouchUp_Left );
	}

	public bool MyInputIs_TouchUp_BottomRight( MyLocation location )
	{
		return MyInputIncludes( location , MyLocation.TouchUp_Bottom ) && MyInputIncludes( location , MyLocation.TouchUp_Right );
	}

	/// <summary>
	/// This is a bitwise test, so it is true when the two values share any bit; testing against
	/// None is true for any value that was built from None.
	/// </summary>
	public bool MyInputIncludes( MyLocation checkLocation , MyLocation compareLocation )
	{
		bool _compareLocation = ( checkLocation & compareLocation ) != 0;
		return _compareLocation;
	}

	public bool MyInputIsAnywhere_TouchUp( MyLocation checkLocation )
	{
		return MyInputIncludes( checkLocation , MyLocation.TouchUp_Top ) || MyInputIncludes( checkLocation , MyLocation.TouchUp_Bottom ) || MyInputIncludes( checkLocation , MyLocation.TouchUp_Left ) || MyInputIncludes( checkLocation , MyLocation.TouchUp_Right );
	}

	public bool MyInputIsAnywhere_TouchDown( MyLocation checkLocation )
	{
		return MyInputIncludes( checkLocation , MyLocation.TouchDown_Top ) || MyInputIncludes( checkLocation , MyLocation.TouchDown_Bottom ) || MyInputIncludes( checkLocation , MyLocation.TouchDown_Left ) || MyInputIncludes( checkLocation , MyLocation.TouchDown_Right );
	}
	private float MyAngleBetweenVector2( Vector3 vec1 , Vector3 vec2 )
	{
		Vector3 v3 = Vector3.forward;
		float angle1 = Vector3.Angle( vec1 , vec2 );
		float angle2 = Mathf.Sign( Vector3.Dot( v3 , Vector3.Cross( vec1 , vec2 ) ) );
		float final_angle = angle1 * angle2;
		return final_angle;
	}

	public void MyUpdate()
	{
		var swipe = MyLocation.None;

		if ( Application.isEditor )
		{
			swipe = MyCheckFor_Mouse();
		}

		if ( !Application.isEditor )
		{
			swipe = MyCheckFor_Touch();
		}

		if ( swipe != MyLocation.None )
		{
			myInputQueue.Add( swipe );
		}

		// P pauses when the time scale is exactly 1 and otherwise sets it to 1, so any other scale
		// resumes at normal speed.
		if ( Input.GetKeyDown( KeyCode.P ) )
		{
			if ( Time.timeScale == 1.0f )
			{
				Time.timeScale = 0f;
			}
			else
			{
				Time.timeScale = 1.0f;
			}
		}
	}
}
