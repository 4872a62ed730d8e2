/*
 * Draws screen transitions over a 1280x720 area through the caller's SpriteBatch, which must
 * already be between Begin and End. initialize loads the blackfader texture that all but the two
 * picture methods draw, so it has to run first. Each method clamps progress to 0..1 and keeps no
 * state, so an animation comes from calling it every frame with a rising progress. The block
 * methods split the screen into a 16 by 9 grid of 80-pixel cells and scale a centred square in
 * each; the swoosh ones give each cell its own timing so the change sweeps across the grid.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace WindowsPhoneGame2
    {
    public enum LogicalGamerIndex
        {
        One,
        Two,
        Three,
        Four
        }


    class Blending
        {
        public static Texture2D blackfader;

        public static void initialize(Game game)
            {
            blackfader = game.Content.Load<Texture2D>("blackfader");
            }

        /// <summary>
        /// Tints one full-screen quad with grey and alpha both equal to v, which rises linearly:
        /// progress 0.5 gives v = 127, progress 0 a fully transparent tint and 1 an opaque white
        /// one.
        /// </summary>
        public static void fadeOut(SpriteBatch sb, float progress)
            {
            if (progress <0.0f) progress =0.0f;
            if (progress > 1.0f) progress = 1.0f;

            int v = (int)(255.0f * progress);
            sb.Draw(blackfader, new Rectangle(0, 0, 1280, 720), new Color(v, v, v, v));
            }
        
        public static void fadeIn(SpriteBatch sb, float progress)
            {
            if (progress < 0.0f) progress = 0.0f;
            if (progress > 1.0f) progress = 1.0f;

            // Reverse of fadeOut: progress 0.25 gives 255 - 63 = 192, so the overlay weakens as
            // progress rises.
            int v = 255 - (int)(255.0f * progress);
            sb.Draw(blackfader, new Rectangle(0, 0, 1280, 720), new Color(v, v, v, v));
            }

        public static void fadeBlockIn(SpriteBatch sb, float progress)
            {
            if (progress < 0.0f) progress = 0.0f;
            if (progress > 1.0f) progress = 1.0f;

            // Each square is centred at (x*80+40, y*80+40); progress 0.25 gives size 60, so cell
            // (0,0) draws at (10,10,60,60), and at progress 1 every square has size 0.
            int size=(int)(80 * (1.0f - progress ));
            for (int x = 0; x < 16; x++)
                for (int y = 0; y < 9; y++)
                    sb.Draw(blackfader, new Rectangle(x*80+40-size/2, y*80+40-size/2, size, size), Color.White);
            }

        public static void fadeBlockOut(SpriteBatch sb, float progress)
            {
            if (progress < 0.0f) progress = 0.0f;
            if (progress > 1.0f) progress = 1.0f;

            int size = (int)(80 * progress);
            for (int x = 0; x < 16; x++)
                for (int y = 0; y < 9; y++)
                    sb.Draw(blackfader, new Rectangle(x*80+40-size/2, y*80+40-size/2, size, size), Color.White);
            }

        public static void fadeBlockSwooshIn(SpriteBatch sb, float progress)
            {
            if (progress < 0.0f) progress = 0.0f;
            if (progress > 1.0f) progress = 1.0f;

            int size = 0;
            for (int x=0;x<16;x++)
                for (int y=0;y<9;y++)
                    {
                    // The integer part (120 - (8 - y) * x) * 2 / 3 lies between 0 and 80, so cells
                    // finish at different times: cell x=0 gives 160 - progress*160, held at 80
                    // until progress 0.5, while cell (15,0) gives 80 - progress*160 and is gone at
                    // 0.5; the bottom row and left column vanish last.
                    size = (int)((120 - (8 - y) * x) * 2 / 3 + 80 - progress*160);
                    if (size < 0) size = 0;
                    if (size > 80) size = 80;
                    sb.Draw(blackfader, new Rectangle(x*80+40-size/2,y*80+40-size/2, size, size), Color.White);
                    }
            }

        public static void fadeBlockSwooshOut(SpriteBatch sb, float progress)
            {
            if (progress < 0.0f) progress = 0.0f;
            if (progress > 1.0f) progress = 1.0f;

            int size = 0;
            for (int x = 0; x < 16; x++)
                for (int y = 0; y < 9; y++)
                    {
                    // With y * x and (1 - progress), cell (0,0) gives 160*progress and is full by
                    // 0.5, while cell (15,8) stays at 0 until 0.5 and fills at 1, so the cover
                    // grows from the top and left edges.
                    size = (int)((120 - y * x) * 2 / 3 + 80 - (1.0f-progress) * 160);
                    if (size < 0) size = 0;
                    if (size > 80) size = 80;
                    sb.Draw(blackfader, new Rectangle(x * 80 + 40 - size / 2, y * 80 + 40 - size / 2, size, size), Color.White);
                    }
            }
        public static void fadePictureBlockSwooshIn(SpriteBatch sb, Texture2D pic, float progress)
            {
            if (progress < 0.0f) progress = 0.0f;
            if (progress > 1.0f) progress = 1.0f;

            int size = 0;
            for (int x = 0; x < 16; x++)
                for (int y = 0; y < 9; y++)
                    {
                    size = (int)((120 - (8 - y) * x) * 2 / 3 + 80 - progress * 160);
                    if (size < 0) size = 0;
                    if (size > 80) size = 80;
                    // Source and destination rectangles are the same, so each cell shows the
                    // matching unscaled region of pic at its own screen position.
                    sb.Draw(pic, new Rectangle(x * 80 + 40 - size / 2, y * 80 + 40 - size / 2, size, size), new Rectangle(x * 80 + 40 - size / 2, y * 80 + 40 - size / 2, size, size),Color.White);
                    }
            }

        public static void fadePictureBlockSwooshOut(SpriteBatch sb, Texture2D pic, float progress)
            {
            if (progress < 0.0f) progress = 0.0f;
            if (progress > 1.0f) progress = 1.0f;

            int size = 0;
            for (int x = 0; x < 16; x++)
                for (int y = 0; y < 9; y++)
                    {
                    size = (int)((120 - y * x) * 2 / 3 + 80 - (1.0f - progress) * 160);
                    if (size < 0) size = 0;
                    if (size > 80) size = 80;
                    sb.Draw(pic, new Rectangle(x * 80 + 40 - size / 2, y * 80 + 40 - size / 2, size, size), new Rectangle(x * 80 + 40 - size / 2, y * 80 + 40 - size / 2, size, size), Color.White);
                    }
            }
        
        }
    
    }
