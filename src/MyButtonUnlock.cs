/*
 * Shows at most one of two unlock buttons for the current ball: neither when it is unlocked, the
 * green one when it is locked but can be unlocked, and the red one when it cannot.
 */
using UnityEngine;


public class MyButtonUnlock :
   MonoBehaviour
{
   public enum MyButtonUnlockStatus
   {
      MyBallIsUnlocked,
      MyBallIsLockedCanUnlock,
      MyBallIsLockedCannotUnlock
   }

   public MyButtonUnlockStatus
      myButtonUnlockStatus;

   public GameObject
      myButtonGreen,
      myButtonRed;

   MyButtonUnlockButton
      myGreen,
      myRed;

   /// <summary>
   /// Both objects must carry MyButtonUnlockButton, or MyChangeStatus will throw.
   /// </summary>
   void Awake()
   {
      myGreen = myButtonGreen.
         GetComponent<MyButtonUnlockButton>();

      myRed = myButtonRed.
         GetComponent<MyButtonUnlockButton>();
   }

   public void MyChangeStatus(
      MyButtonUnlockStatus status)
   {
      if (status == MyButtonUnlockStatus.MyBallIsUnlocked)
      {
         myGreen.MySetActive(false);
         myRed.MySetActive(false);
      }

      if (status == MyButtonUnlockStatus.MyBallIsLockedCanUnlock)
      {
         myGreen.MySetActive(true);
         myRed.MySetActive(false);
      }

      if (status == MyButtonUnlockStatus.MyBallIsLockedCannotUnlock)
      {
         myGreen.MySetActive(false);
         myRed.MySetActive(true);
      }
   }
}
