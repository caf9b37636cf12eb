/*
 * Slides a UI object in from, or out to, one of four sides of the local position it had at Awake.
 * MyAnimateInOrOut places the object at an offset or at rest, then sets myTargetPosition. For an
 * animated In it also starts _MyMove on the Timing scheduler to ease the object home, while an Out
 * disables it at once. If the object has a Button and is still active, MyEnableButton blocks its
 * clicks for a quarter second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;


public class MyAnimate :
   MonoBehaviour
{
   Vector3
      myPosition,
      myVelocity,
      myAnimateInPosition,
      myTargetPosition;

   public MyInOrOut
      myInOrOutStatus;

   public MyDirection
      myDirection;

   public enum
      MyInOrOut
   { In, Out }

   public enum
      MyDirection
   {
      Left,
      Right,
      Top,
      Bottom
   }

   void Awake()
   {
      // Captured once, so every In returns here and every Out offsets from here, however the
      // object is moved later.
      myPosition = transform.localPosition;
      myTargetPosition = myPosition;
   }

   /// <summary>
   /// Eases toward myTargetPosition with a 0.25 s SmoothDamp for a fixed two seconds of frame time,
   /// then calls onComplete; velocity starts at zero so a previous move's speed does not carry
   /// over.
   /// </summary>
   IEnumerator<float>
      _MyMove(
      Action onComplete)
   {
      myVelocity = Vector3.zero;

      float
         time = 0;

      while (
         time < 2)
      {
         transform.localPosition = Vector3.SmoothDamp(
            transform.localPosition,
            myTargetPosition,
            ref myVelocity,
            0.25f);

         time += Time.deltaTime;

         yield return 0;
      }

      onComplete();
   }

   void MyDisable()
   {
      gameObject.SetActive(false);
   }

   void MyEnable()
   {
      gameObject.SetActive(true);
   }

   public void MyMoveOut()
   {
      MyAnimateInOrOut(MyInOrOut.Out, myDirection, true);
   }

   static Action
      rn;
   public void MyAnimateInOrOut(
      MyInOrOut inOrOut)
   {
      MyAnimateInOrOut(inOrOut, myDirection, false);
   }

   public void MyAnimateInOrOut(
      MyInOrOut inOrOut,
      MyDirection direction,
      bool immediately)
   {
      MyEnable();

      var
         moveAmt = new Vector3(0, 0, 0);

      // Example for Left: moveAmt becomes (-500, 0, 0), so an In starts 500 units left of the
      // resting point and glides right into it.
      float
         animationDistance = 500;

      if (direction == MyDirection.Left)
      {
         moveAmt.x = -animationDistance;
      }

      if (direction == MyDirection.Right)
      {
         moveAmt.x = animationDistance;
      }

      if (direction == MyDirection.Top)
      {
         moveAmt.y = animationDistance;
      }

      if (direction == MyDirection.Bottom)
      {
         moveAmt.y = -animationDistance;
      }

      myVelocity = Vector3.zero;

      if (inOrOut == MyInOrOut.In)
      {
         MyEnable();

         transform.localPosition =
            myPosition + moveAmt;

         myTargetPosition = myPosition;

         if (!immediately)
         {
            Timing.RunCoroutine(_MyMove(() => {}));
         }
      }

      // An Out ends at the offset position and disabled, with no animation whether or not
      // immediately is set.
      if (inOrOut == MyInOrOut.Out)
      {
         transform.localPosition =
            myPosition;

         myTargetPosition =
            myPosition + moveAmt;

         transform.localPosition =
            myTargetPosition;

         MyDisable();
      }

      Button
         b = gameObject.GetComponent<Button>();

      // An Out has just disabled the object, which blocks its clicks and can run no coroutine.
      if (b && gameObject.activeInHierarchy)
      {
         b.interactable = false;

         StartCoroutine(MyEnableButton());
      }

      // For an In with immediately set no coroutine was started, so this snaps the object straight
      // to its resting point.
      if (immediately)
      {
         transform.localPosition = myTargetPosition;
      }
   }

   /// <summary>
   /// Runs as a MonoBehaviour coroutine, so the object must be active; the Button is clickable
   /// again after 0.25 s.
   /// </summary>
   IEnumerator
      MyEnableButton()
   {
      var
         button = gameObject.GetComponent<Button>();

      yield return new WaitForSeconds(0.25f);

      button.interactable = true;
   }
}
