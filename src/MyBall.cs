/*
 * Spins its object each frame while myShouldRotate is set, at rpm turns per minute, about its
 * local Z axis if mySpinZ is set and otherwise its local Y axis.
 */
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;


public class MyBall :
   MonoBehaviour
{
   public bool
      myShouldRotate;

   public bool
      mySpinZ;

   public float
      rpm;

   public float
      myAngle;

   void Update()
   {
      if (myShouldRotate)
      {
         // Converts turns per minute to degrees per second: 30 rpm gives 30 × 360 / 60 = 180
         // degrees per second.
         float
            speed =
            ((rpm * 360) / 60);

         if (mySpinZ)
         {
            transform.Rotate(
               Vector3.forward,
               speed * Time.deltaTime); 
         }
         else
         {
            transform.Rotate(
               Vector3.up,
               speed * Time.deltaTime);
         }
      }
   }
}
