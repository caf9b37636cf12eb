/*
 * Drives up to four panels that each carry a MyAnimate, and gives each one its side by slot: myTop
 * always moves via Top, myBottom via Bottom, and so on, overriding the panel's own myDirection.
 * Unassigned slots are skipped, but an assigned object without a MyAnimate makes the call throw.
 * The group methods act on every assigned slot; the _Top, _Bottom, _Left and _Right variants act
 * on one slot each.
 */
using UnityEngine;


public class MyAnimations :
   MonoBehaviour
{
   public GameObject
      myTop,
      myBottom,
      myLeft,
      myRight;

   /// <summary>
   /// Activates each assigned panel first, then passes !animated as immediately, so animated false
   /// places every panel at rest with no slide.
   /// </summary>
   public void MyAnimateIn(
      bool animated)
   {
      if (myTop)
      {
         myTop.SetActive(true);
      }

      if (myBottom)
      {
         myBottom.SetActive(true);
      }

      if (myLeft)
      {
         myLeft.SetActive(true);
      }

      if (myRight)
      {
         myRight.SetActive(true);
      }

      MyAnimateInOrOut(MyAnimate.MyInOrOut.In, !animated);
   }

   /// <summary>
   /// An animated Out and MyMoveOut's instant Out reach the same end in MyAnimate, since an Out
   /// disables each panel at once either way.
   /// </summary>
   public void MyAnimateOut()
   {
      MyAnimateInOrOut(MyAnimate.MyInOrOut.Out, false);
   }

   public void MyMoveOut()
   {
      MyAnimateInOrOut(MyAnimate.MyInOrOut.Out, true);
   }

   void MyAnimateInOrOut(
      MyAnimate.MyInOrOut inOrOut,
      bool immediately)
   {
      // This object is switched on even for an Out, before any panel is told to move.
      gameObject.SetActive(true);

      if (myTop)
      {
         myTop.GetComponent<MyAnimate>().MyAnimateInOrOut(
            inOrOut,
            MyAnimate.MyDirection.Top,
            immediately);
      }

      if (myBottom)
      {
         myBottom.GetComponent<MyAnimate>().MyAnimateInOrOut(
            inOrOut,
            MyAnimate.MyDirection.Bottom,
            immediately);
      }

      if (myLeft)
      {
         myLeft.GetComponent<MyAnimate>().MyAnimateInOrOut(
            inOrOut,
            MyAnimate.MyDirection.Left,
            immediately);
      }

      if (myRight)
      {
         myRight.GetComponent<MyAnimate>().MyAnimateInOrOut(
            inOrOut,
            MyAnimate.MyDirection.Right,
            immediately);
      }
   }

   /// <summary>
   /// Same as the group call but limited to myTop; it still activates this object first.
   /// </summary>
   public void MyAnimateInOrOut_Top(
      MyAnimate.MyInOrOut inOrOut,
      bool immediately)
   {
      gameObject.SetActive(true);

      if (myTop)
      {
         myTop.GetComponent<MyAnimate>().MyAnimateInOrOut(
            inOrOut,
            MyAnimate.MyDirection.Top,
            immediately);
      }
   }

   public void MyAnimateInOrOut_Bottom(
      MyAnimate.MyInOrOut inOrOut,
      bool immediately)
   {
      gameObject.SetActive(true);

      if (myBottom)
      {
         myBottom.GetComponent<MyAnimate>().MyAnimateInOrOut(
            inOrOut,
            MyAnimate.MyDirection.Bottom,
            immediately);
      }
   }

   public void MyAnimateInOrOut_Left(
      MyAnimate.MyInOrOut inOrOut,
      bool immediately)
   {
      gameObject.SetActive(true);

      if (myLeft)
      {
         myLeft.GetComponent<MyAnimate>().MyAnimateInOrOut(
            inOrOut,
            MyAnimate.MyDirection.Left,
            immediately);
      }
   }

   public void MyAnimateInOrOut_Right(
      MyAnimate.MyInOrOut inOrOut,
      bool immediately)
   {
      gameObject.SetActive(true);

      if (myRight)
      {
         myRight.GetComponent<MyAnimate>().MyAnimateInOrOut(
            inOrOut,
            MyAnimate.MyDirection.Right,
            immediately);
      }
   }
}
