/*
 * Holds a shared tint color and its channel value as static state; initGammaColor resets both to
 * white, 255 per channel.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsPhoneGame2
{
      class GammaColor
      {
            public static Color gammaColor;            
            public static int gammaMultiply;
            public static void initGammaColor()
            {
                  gammaMultiply = 255;
                  gammaColor = new Color(gammaMultiply, gammaMultiply, gammaMultiply);
            }            
      }

}
