/*
 * Draws a parallax seaside scene whose layers all move by a frame counter that Update raises by
 * one. The water is drawn row by row, each row faster than the one above it. The skyline moves at
 * half a pixel per frame and the barrier at 25. Each of these layers is drawn twice so its strip
 * wraps. A palm sweeps across every 200 frames.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsPhoneGame2
{
    public class Skyline : GameComponent
    {
        Texture2D sky;
        Texture2D barrier;
        Texture2D water;
        Texture2D skyline;
        Texture2D palm;

        int scroller;

        public Skyline(Game game)
            : base(game)
        {
            sky = game.Content.Load<Texture2D>("skyline/sky");
            barrier = game.Content.Load<Texture2D>("skyline/barrier");
            palm = game.Content.Load<Texture2D>("skyline/palm");
            water = game.Content.Load<Texture2D>("skyline/water");
            skyline = game.Content.Load<Texture2D>("skyline/skyline");

            scroller = 0;
        }

        public void draw(SpriteBatch sb)
        {
            sb.Draw(sky, new Vector2(0, 0), GammaColor.gammaColor);




            float multiplier = ((float)scroller + 1000) * 100;
            float mod;
            float slowdown = 0.0008f;
            int tmp;
            int x;

            for (int i = 0; i < 299; i++)
            {
                // Row i shifts by (scroller+1000)*0.08*i, so lower rows move faster and give a
                // sense of depth. For example, with scroller 0 and i = 100 the shift is 8000, and
                // 8000 % 1280 = 320 puts the row at -320.
                mod = (multiplier * i) * slowdown;
                tmp = (int)mod;

                x = -(tmp % 1280);
                sb.Draw(water, new Vector2(x, 370 + i), new Rectangle(0, i, 1280, 1), GammaColor.gammaColor);

                x = -(tmp % 1280) + 1280;
                sb.Draw(water, new Vector2(x, 370 + i), new Rectangle(0, i, 1280, 1), GammaColor.gammaColor);
            }



            // The skyline wraps every 1310 pixels and moves half a pixel per frame.
            float dummy = scroller * 0.5f;
            tmp = (int)dummy;

            x = -(tmp % 1310);
            sb.Draw(skyline, new Vector2(x, 270), GammaColor.gammaColor);

            x = -(tmp % 1310) + 1310;
            sb.Draw(skyline, new Vector2(x, 270), GammaColor.gammaColor);



            // The barrier moves 25 pixels per frame and wraps every 1386 pixels.
            tmp = scroller*25;
            x = -(tmp % 1386);
            sb.Draw(barrier, new Vector2(x, 564), GammaColor.gammaColor);

            x = -(tmp % 1386) + 1386;
            sb.Draw(barrier, new Vector2(x, 564), GammaColor.gammaColor);



            // scroller % 200 - 100 runs from -100 to 99, so the palm's x moves from 3000 down to
            // -2970 and then jumps back every 200 frames.
            dummy = -(scroller % 200 - 100) * 30;
            sb.Draw(palm, new Vector2(dummy, 0), GammaColor.gammaColor);
        }

        /// <summary>
        /// Each update moves the scene one step, so scroll speed depends on how often Update is
        /// called rather than on gameTime.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            scroller++;

            base.Update(gameTime);
        }
    }
}
