/*
 * Snaps a horizontal ScrollRect so that one child of myContent, treated as a page, is centred at a
 * time. Update follows the game manager's status. During PreloadingStart the children are stacked
 * at zero width. During PreloadingEnd they are spread at the viewport width and the content
 * position for each page is recorded. During Intro, taps on MyBallChoice objects and the end of
 * drags choose a target, which Update then eases toward. MyStart must run before PreloadingEnd,
 * because it sets myScrollRect and myNumberOfScreens, which MyPreloadEnd uses.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent( typeof( ScrollRect ) )]
	[AddComponentMenu( "Layout/Extensions/Horizontal Scroll Snap" )]
	public class MyHorizontalScrollSnap : MonoBehaviour , IBeginDragHandler , IEndDragHandler , IDragHandler
	{
		public Transform myContent;
		private MyGameManager myGameManager;
		public List<Vector3> myPositions;
		public ScrollRect myScrollRect;
		public Vector3 myTarget;
		public bool myShouldScrollToTarget = false;
		public bool myDragInProgress = false;
		public bool myDragNotEnded = false;
		public bool myDragEndedMoveToClosest = false;
		public float myDistance;
		public float myVelocity;

		//Amount of screens contained
		public int myNumberOfScreens = 1;

		public void MyStart()
		{
			myScrollRect = gameObject.GetComponent<ScrollRect>();
			// Every scroll movement, including the eased snap motion itself, re-runs the snap
			// check in OnValueChanged.
			myScrollRect.onValueChanged.AddListener( ( position ) =>
			{
				OnValueChanged();
			} );
			myNumberOfScreens = myContent.childCount;
		}

		private void Awake()
		{
			myGameManager = Singleton<MyGameManager>.Instance;
		}

		private void MyPreloadStart()
		{
			float width = 0.0f;
			float t = (float)myContent.transform.childCount;
			// With width fixed at zero, both offsets are zero, so every child is placed at the
			// origin and the scroll region collapses.
			float myOffsetMax = ( t - 1 ) * width;
			float myOffsetMin = ( (float)t * -1.0f / 2.0f + 0.5f ) * width;
			//Set scroll region
			myContent.GetComponent<RectTransform>().offsetMax = new Vector2( myOffsetMax , 0 );
			for ( int e = 0 ; e < myContent.transform.childCount ; e++ )
			{
				RectTransform child = myContent.transform.GetChild( e ).gameObject.GetComponent<RectTransform>();
				child.localPosition = new Vector2( myOffsetMin + e * width , 0 );
			}
		}

		private void MyPreloadEnd()
		{
			DistributePages();
			myShouldScrollToTarget = false;
			myPositions = new List<Vector3>();
			for ( int i = 0 ; i < myNumberOfScreens ; ++i )
			{
				// The normalized position is stepped across the pages and the resulting content
				// position is recorded for each; e.g. 3 pages use 0, 0.5 and 1. Max(1, …) avoids
				// dividing by zero when there is only one page.
				myScrollRect.horizontalNormalizedPosition = (float)i / Mathf.Max( 1 , myNumberOfScreens - 1 );
				myPositions.Add( myContent.localPosition );
			}
			float a = (float)0;
			// After sampling, the content is returned to the first page.
			myScrollRect.horizontalNormalizedPosition = a / Mathf.Max( 1 , myNumberOfScreens - 1 );
		}

		private void MyGetTouchedObject()
		{
			bool foundAClickedObject = false;
			// On a touch or mouse release, the topmost UI hit is checked; if it, or any ancestor,
			// has a MyBallChoice, the view scrolls to that ball's page.
			Vector3 clickedLocation = Vector3.zero;
			if ( Input.touchCount > 0 )
			{
				Touch touch = Input.GetTouch( Input.touchCount - 1 );
				//Use last touch position since UI works with only one touch
				if ( touch.phase == TouchPhase.Ended )
				{
					foundAClickedObject = true;
					clickedLocation = touch.position;
				}
			}

			// A mouse release in the same frame replaces the touch position.
			if ( Input.GetMouseButtonUp( 0 ) )
			{
				foundAClickedObject = true;
				clickedLocation = Input.mousePosition;
			}
			if ( foundAClickedObject )
			{
				var pointer = new PointerEventData( EventSystem.current );
				pointer.position = clickedLocation;

				var raycastResults = new List<RaycastResult>();
				EventSystem.current.RaycastAll( pointer , raycastResults );
				if ( raycastResults.Count > 0 )
				{
					var firstResult = raycastResults[0];
					var resultGameObject = firstResult.gameObject;
					if ( resultGameObject != null )
					{
						Transform transform = resultGameObject.transform;
						MyBallChoice myBallChoice = resultGameObject.GetComponent<MyBallChoice>();
						if ( myBallChoice != null )
						{
							MyScrollTo( myBallChoice.myBallNum );
						}
						else
						{
							// The search goes up through the ancestors and stops at the first one
							// that has a MyBallChoice.
							while ( transform.parent != null )
							{
								if ( transform.parent.GetComponent<MyBallChoice>() )
								{
									myBallChoice = transform.parent.GetComponent<MyBallChoice>();
									if ( myBallChoice != null )
									{
										MyScrollTo( myBallChoice.myBallNum );
										break;
									}
								}
								transform = transform.parent.transform;
							}
						}
					}
				}
			}
		}

		private void Update()
		{
			if ( myGameManager.myGameStatus == MyGameManager.MyGameStatus.PreloadingStart )
			{
				MyPreloadStart();
			}

			else if ( myGameManager.myGameStatus == MyGameManager.MyGameStatus.PreloadingEnd )
			{
				MyPreloadEnd();
			}
			else if ( myGameManager.myGameStatus == MyGameManager.MyGameStatus.Intro )
			{
				// The horizontal speed is cached here, so MyScrollTo and OnValueChanged use last
				// frame's value.
				myVelocity = Mathf.Abs( myScrollRect.velocity.x );
				MyGetTouchedObject();
				if ( myShouldScrollToTarget )
				{
					myDistance = Vector3.Distance( myContent.localPosition , myTarget );
					// Within 0.5 units of the target, all drag and snap flags are cleared, which
					// lets the next tap or scroll start a new snap.
					if ( myDistance < 0.5f )
					{
						myDragEndedMoveToClosest = false;
						myShouldScrollToTarget = false;
						myDragNotEnded = false;
					}
					else
					{
						// Each frame moves a fraction 7.5·Δt of the remaining distance, about
						// 12.5% at 60 fps, so the motion slows as it nears the target.
						myContent.localPosition = Vector3.Lerp( myContent.localPosition , myTarget , 7.5f * Time.deltaTime );
					}
				}
			}
		}

		private void DistributePages()
		{
			float width = gameObject.GetComponent<RectTransform>().rect.width;
			float t = (float)myContent.transform.childCount;
			float myOffsetMax = ( t - 1 ) * width;
			// The children are centred on zero; e.g. 3 pages at width 800 are placed at -800, 0
			// and 800, and offsetMax becomes 1600.
			float myOffsetMin = ( (float)t * -1.0f / 2.0f + 0.5f ) * width;
			//Set scroll region
			myContent.GetComponent<RectTransform>().offsetMax = new Vector2( myOffsetMax , 0 );
			for ( int e = 0 ; e < myContent.transform.childCount ; e++ )
			{
				RectTransform child = myContent.transform.GetChild( e ).gameObject.GetComponent<RectTransform>();
				child.localPosition = new Vector2( myOffsetMin + e * width , 0 );
			}
		}

		public void MyScrollTo( int scrollTarget )
		{

			// A tap is accepted when no drag or snap is active, or when the scroll has come to
			// rest. scrollTarget is used directly as an index into myPositions.
			if ( ( myDragNotEnded == false && myDragInProgress == false && myDragEndedMoveToClosest == false ) || myVelocity == 0.0f )
			{
				myDragEndedMoveToClosest = true;
				myShouldScrollToTarget = true;
				myTarget = myPositions[scrollTarget];
			}
		}

		public void OnBeginDrag( PointerEventData eventData )
		{
			// Starting a drag cancels any snap in progress so the finger has full control.
			myDragNotEnded = true;
			myDragInProgress = true;
			myDragEndedMoveToClosest = false;
			myShouldScrollToTarget = false;
		}

		public void OnEndDrag( PointerEventData eventData )
		{
			myDragInProgress = false;
			// The end of a drag immediately checks whether to snap, without waiting for a scroll
			// event.
			OnValueChanged();
		}

		public void OnValueChanged()
		{
			// The snap waits until the drag is over and no snap is already running. Once the speed
			// drops below 10, it targets the recorded page whose x is nearest the current content
			// x; y is ignored.
			if ( myDragInProgress == false && myDragEndedMoveToClosest == false )
			{
				if ( myVelocity < 10.0f )
				{
					myDragEndedMoveToClosest = true;
					myShouldScrollToTarget = true;
					float distance = float.PositiveInfinity;
					for ( int i = 0 ; i < myPositions.Count ; i++ )
					{
						float currentDistance = Mathf.Abs( myContent.localPosition.x - myPositions[i].x );
						if ( currentDistance < distance )
						{
							distance = currentDistance;
							myTarget = myPositions[i];
						}
					}
				}
			}
		}

		public void OnDrag( PointerEventData eventData )
		{
		}
	}
}
