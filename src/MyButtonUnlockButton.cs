/*
 * Fades a UI button's alpha toward a target of 0 or 1 and switches its clicks along with it.
 * MySetActive sets the target, and Update steps the alpha each frame and writes it to the
 * CanvasRenderer. While the game manager reports PreloadingStart or PreloadingEnd, the button is
 * forced fully shown or fully hidden with no fade.
 */
using UnityEngine;


public class MyButtonUnlockButton :
   MonoBehaviour
{
   public enum MyStatus
   {
      MyStatusGreen,
      MyStatusRed
   }

   public MyStatus
      myStatus;

   public float
      myCurrentAlpha,
      myTargetAlpha;

   public Sprite
      myRedSprite;

   public Vector3
      myOriginalPosition;

   MyGameManager
      myGameManager;

   CanvasRenderer
      myCanvasRenderer;

   public bool
      myButtonIsActive;

   void Awake()
   {
      myCanvasRenderer = GetComponent<CanvasRenderer>();

      myGameManager = Singleton<MyGameManager>.Instance;
   }

   void Start()
   {
      RectTransform
         rt = gameObject.GetComponent<RectTransform>();

      myOriginalPosition = rt.anchoredPosition3D;
   }

   /// <summary>
   /// Clicks and raycasts follow the target at once, so a fading-out button cannot be pressed even
   /// while still visible.
   /// </summary>
   public void MySetActive(
      bool active)
   {
      if (active)
      {
         myTargetAlpha = 1f;
         GetComponent<UnityEngine.UI.Button>().enabled = true;
         GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
      }
      else
      {
         myTargetAlpha = 0f;
         GetComponent<UnityEngine.UI.Button>().enabled = false;
         GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
      }
   }

   void MyPreloadStart()
   {
      MySetActive(true);
      myCurrentAlpha = 1;
   }

   void MyPreloadEnd()
   {
      MySetActive(false);
      myCurrentAlpha = 0;
   }

   void Update()
   {
      if (myGameManager.myGameStatus ==
         MyGameManager.MyGameStatus.PreloadingStart)
      {
         MyPreloadStart();
      }

      else if (myGameManager.myGameStatus ==
         MyGameManager.MyGameStatus.PreloadingEnd)
      {
         MyPreloadEnd();
      }

      else
      {
         // Fade in is 10 alpha per second and fade out 5, so 0 to 1 takes 0.1 s and 1 to 0 takes
         // 0.2 s; the clamp stops overshoot past 0 or 1.
         if (myTargetAlpha > myCurrentAlpha)
         {
            myCurrentAlpha += Time.deltaTime * 10;
         }

         if (myTargetAlpha < myCurrentAlpha)
         {
            myCurrentAlpha -= Time.deltaTime * 5;
         }

         myCurrentAlpha = Mathf.Clamp01(myCurrentAlpha);
      }

      myCanvasRenderer.SetColor(new Color(1, 1, 1, myCurrentAlpha));
   }
}
