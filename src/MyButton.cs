/*
 * Recolours the object's Image and SpriteRenderer, whichever exist, every frame to follow the game
 * manager's dark mode: the manager's dark text colour when on, otherwise white, or white at half
 * alpha when myIsTranslucent is set.
 */
using UnityEngine;
using UnityEngine.UI;


public class MyButton :
   MonoBehaviour
{
   MyGameManager
      myGameManager;

   Image
      myImage;

   public bool
      myIsTranslucent;

   SpriteRenderer
      mySprite;

   Color
      myDarkTextColor;

   void Start()
   {
      myGameManager = Singleton<MyGameManager>.Instance;

      myImage = GetComponent<Image>();

      mySprite = GetComponent<SpriteRenderer>();
   }

   /// <summary>
   /// Colour is reapplied every frame, so any colour set elsewhere on these components is
   /// overwritten.
   /// </summary>
   void Update()
   {
      if (myGameManager.myDarkMode)
      {
         if (myImage != null)
         {
            myImage.color = myGameManager.myDarkTextColor;
         }

         if (mySprite != null)
         {
            mySprite.color = myGameManager.myDarkTextColor;
         }
      }
      else
      {
         Color
            color = Color.white;

         if (myIsTranslucent)
         {
            color = new Color(1, 1, 1, 0.5f);
         }
         
         if (myImage != null)
         {
            myImage.color = color;
         }

         if (mySprite != null)
         {
            mySprite.color = color;
         }
      }
   }
}
