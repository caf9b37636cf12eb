/*
 * Holds scene references for seven demonstration gestures, a hand object and their MySmoothMove
 * components; the enum names those gestures.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyDemo : MonoBehaviour
{
	public enum MyDemoStatus
	{
		Clockwise,
		CounterClockwise,
		Left,
		Right,
		Up,
		Down,
		PopIn
	}
	
	public GameObject myDemo_Clockwise, myDemo_CounterClockwise, myDemo_Left, myDemo_Right, myDemo_Up, myDemo_Down, myDemo_PopIn, myHand;
	
	public MySmoothMove mySmoothMove_Clockwise, mySmoothMove_CounterClockwise, mySmoothMove_Left, mySmoothMove_Right, mySmoothMove_Up, mySmoothMove_Down, mySmoothMove_PopIn;
}
