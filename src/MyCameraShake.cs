/*
 * Jitters the main camera for 0.3 s, ignoring calls made during a shake. MyShakeCamera records the
 * camera's position, then schedules CameraShake every 0.01 s and one StopShaking. StopShaking
 * restores the position, raises MyShakeEnded and allows the next shake.
 */
using UnityEngine;
 
public class MyCameraShake : 
   MonoBehaviour
{		
   public delegate void MyCameraShakeHandler();
   public static event MyCameraShakeHandler MyShakeEnded;

   Vector3
      originalCameraPosition;

   float
      shakeAmt;

   bool
      myIsShaking;

   float
      shakeAmount = 0.1f;

   float
      shakeOffset;

   public void MyShakeCamera()
   {
      if (!myIsShaking) 
      {
         myIsShaking = true;

         originalCameraPosition = Camera.main.transform.position;
         
         shakeAmt = shakeAmount;
         
         InvokeRepeating("CameraShake", 
            0, .01f);
         
         Invoke("StopShaking", 
            0.3f);
      }
   }
   
   void CameraShake()
   {
      if (shakeAmt > 0) 
      {
         float
            triangleWaveSeconds = 0.075f;
         
         // A 0.075 s triangle wave mapped to 0..1, so each tick moves x by between −0.05 and +0.05
         // and z by the opposite; at 0.5 the step is zero. Steps add to the current position,
         // which StopShaking resets.
         float
            valueInRange =
            Mathf.PingPong(
            Time.time,
            triangleWaveSeconds) /
            triangleWaveSeconds;

         shakeOffset =
            Mathf.Lerp(0,
            shakeAmount,
            valueInRange);

         Vector3
            pp =
            Camera.main.transform.position;

         pp.x += shakeOffset - (shakeAmount / 2);
         pp.z -= shakeOffset - (shakeAmount / 2);

         Camera.main.transform.position = pp;
      }
   }
   
   void StopShaking()
   {         
      CancelInvoke("CameraShake");
      
      Camera.main.transform.position =
         originalCameraPosition;

      if (MyShakeEnded != null)
      {
         MyShakeEnded();
      }

      myIsShaking = false;
   }
}
