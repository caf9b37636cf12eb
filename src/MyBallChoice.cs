/*
 * Makes one slot in the ball picker. While the game is in Intro, it scales itself by its distance
 * from world x = 0 and shows its lock whenever the player manager reports its ball locked.
 * MyChangeBall swaps in a new ball model.
 */
using UnityEngine;
using UnityEngine.UI;


public class MyBallChoice :
   MonoBehaviour
{
   public GameObject
      myContainer,
      myBall,
      myLock,
      myBlock;

   public int
      myBallNum;

   public Text
      myTextCost,
      myTextDescription;

   public bool
      myChoiceIsFocused;

   MyGameManager
      myGameManager;

   public MyPlayerManager
      myPlayerManager;

   public float
      myDistanceFromZero;

   float
      myCurrentScale;

   Vector3
      myVelocity;

   void Awake()
   {
      myChoiceIsFocused = false;

      myGameManager = Singleton<MyGameManager>.Instance;
   }

   void Update()
   {
      if (myGameManager.myGameStatus ==
         MyGameManager.MyGameStatus.Intro)
      {
         myDistanceFromZero = Mathf.Abs(transform.position.x);

         float
            maxDistanceFromBeingFocused = 30;

         // Full size 1.2 within 10 units of x = 0, shrinking to 0.8 by 20 units: at 15 units, (15
         // × 3 − 30) / 30 = 0.5 gives a scale of 1.0.
         float
            targetScale = Mathf.Lerp(
            1.2f,
            0.8f,
            Mathf.Clamp(
                        ((myDistanceFromZero * 3) - maxDistanceFromBeingFocused) /
                        maxDistanceFromBeingFocused,
                        0f,
                        1f));

         // With zero smooth time the scale effectively jumps straight to the target.
         transform.localScale = Vector3.SmoothDamp(
            transform.localScale,
            Vector3.one * targetScale,
            ref myVelocity,
            0f);

         bool
            ballIsUnlocked = myPlayerManager.MyBallIsUnlocked(
               myBallNum);

         myLock.SetActive(!ballIsUnlocked);
      }
   }

   /// <summary>
   /// Destroys the previous ball and puts the new one on the UI layer. It seats the ball at the
   /// container's origin, keeping local values since worldPositionStays is false. It then styles
   /// the ball through MyCube for myBallNum and ties its MySpinner to spin with the container about
   /// y, so the new ball must carry a MySpinner.
   /// </summary>
   public void MyChangeBall(
      GameObject newBall)
   {
      if (myBall)
      {
         Destroy(myBall);
      }

      myBall = newBall;

      myBall.SetLayer(LayerMask.NameToLayer("UI"), true);
      myBall.transform.SetParent(myContainer.transform, false);
      myBall.transform.localPosition = new Vector3(0, 0, 0);

      Singleton<MyCube>.Instance.MyStyleSpinnerForBallNum(myBall, myBallNum);

      myBall.GetComponent<MySpinner>().myParent = myContainer;

      myBall.GetComponent<MySpinner>().myParentSpinAxis =
         MySpinner.MyParentSpinAxis.y;
   }
}
