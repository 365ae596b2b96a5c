/*
 * Lazily builds a 1x1 white texture sprite with its pivot at the bottom-left corner on the first
 * Get, then returns the same cached sprite on later calls.
 */
using UnityEngine;

public static class EmptySprite {
   static Sprite instance;

   public static Sprite Get() {
      if (instance == null) {
		 instance = OnePixelWhiteSprite();
      }
      return instance;
   }

   static Sprite OnePixelWhiteSprite() {
      Texture2D tex = new Texture2D(1,1);
      tex.SetPixel(0,0,Color.white);
      tex.Apply();
		return Sprite.Create(tex, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
   }
}
