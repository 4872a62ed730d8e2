/*
 * Draws one of seven scrolling two-layer backdrops, each a sky layer behind a foreground layer,
 * and cross-fades from each backdrop to the next as fadeCounter rises. The constructor loads every
 * texture at once. updateBack raises fadeCounter by one per call up to a cap. drawBack reads the
 * counter to choose the opaque backdrop and how strongly the next one is drawn over it. Each
 * drawBackX method wraps its two scroll offsets into a 2048-pixel period and draws each layer
 * twice, so the strip tiles across the 1280-pixel width. reset returns the sequence to its start.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsPhoneGame2
{
    public class Hintergrund : GameComponent
    {
        /// <summary>
        /// Each backdrop is a pair of textures: a foreground layer scrolled by x1 and a sky layer
        /// scrolled by x2. The pairs are numbered in load order, not in the order drawBack shows
        /// them.
        /// </summary>
        Texture2D bg1mountain;
        Texture2D bg1sky;
        Texture2D bg2greenline;
        Texture2D bg2sky;
        Texture2D bg3canion;
        Texture2D bg3sky;
        Texture2D bg4greenhills;
        Texture2D bg4sky;
        Texture2D bg5city;
        Texture2D bg5sky;
        Texture2D bg6maori;
        Texture2D bg6sky;
        Texture2D bg7odc;
        Texture2D bg7sky;

        Texture2D blackBack;

        /// <summary>
        /// Position in the backdrop sequence. Counter / 100 selects the opaque backdrop, and
        /// counter % 100 is the percent opacity of the next one. It starts at 0 and only updateBack
        /// and reset change it.
        /// </summary>
        int fadeCounter;

        /// <summary>
        /// All textures are loaded here through the game's content manager, so the component must
        /// be built once that manager can load content.
        /// </summary>
        public Hintergrund(Game game) : base(game)
        {
            bg1mountain = game.Content.Load<Texture2D>("Backgrounds/mountain");
            bg1sky = game.Content.Load<Texture2D>("Backgrounds/skyback1");

            bg2sky = game.Content.Load<Texture2D>("Backgrounds/cloudback");
            bg2greenline = game.Content.Load<Texture2D>("Backgrounds/greenlinel");

            bg3sky = game.Content.Load<Texture2D>("Backgrounds/skyback2");
            bg3canion = game.Content.Load<Texture2D>("Backgrounds/canion");

            bg4greenhills= game.Content.Load<Texture2D>("Backgrounds/greenhills");
            bg4sky = game.Content.Load<Texture2D>("Backgrounds/skyback3");

            bg5city= game.Content.Load<Texture2D>("Backgrounds/city");
            bg5sky = game.Content.Load<Texture2D>("Backgrounds/citysky");

            bg6maori = game.Content.Load<Texture2D>("Backgrounds/maorimountain");
            bg6sky = game.Content.Load<Texture2D>("Backgrounds/maorisky");

            bg7odc = game.Content.Load<Texture2D>("Backgrounds/odc_buildings");
            bg7sky = game.Content.Load<Texture2D>("Backgrounds/skybackodc");

            blackBack = game.Content.Load<Texture2D>("blackfader");
        }

        /// <summary>
        /// Goes back to the mountain backdrop with no overlay fading in.
        /// </summary>
        public void reset(){
            fadeCounter = 0;
        }

        /// <summary>
        /// x1 scrolls the foreground, x2 scrolls the sky, y is the baseline the layers hang from,
        /// and alpha is opacity in percent (0..100).
        /// </summary>
        public void drawBackMountain(SpriteBatch sb, int x1, int x2, int y, int alpha){
            // Brightness for the r, g and b channels: alpha scaled to 0..255, then scaled by
            // GammaColor.gammaMultiply/255. The colour channels therefore shrink along with the
            // opacity, as premultiplied alpha blending expects. For example, alpha 50 with a
            // gammaMultiply of 200 gives 127.5*200/255 = 100.
            int b = (int)(alpha*255f/100*GammaColor.gammaMultiply/255);
            // Alpha channel in 0..255. Truncation turns alpha 50 into 127.
            int opacity = (int)(alpha*255f/100);

            int mod1 = x1;
            int mod2 = x2;

            // C# % keeps the sign of the dividend, so negative offsets are first lifted by whole
            // periods. For example, -3000 becomes -952 and then 1096.
            while (mod1<0)
                mod1 += 2048;

            while (mod2<0)
                mod2 += 2048;

            // After this step both offsets lie in 0..2047.
            mod1 %= 2048;
            mod2 %= 2048;

            // At full opacity the shared gamma colour is used unchanged, and only a partial fade
            // needs a colour built from b and opacity.
            if (alpha == 100)
            {
                // The sky's top edge sits at y-512. When that edge is below the screen top, the
                // gap from row 0 down to it is filled by stretching the sky texture's top 500x1
                // strip across 1280 pixels.
                if (y - 512 > 0)
                {
                    sb.Draw(bg1sky, new Rectangle(0, 0, 1280, y - 512), new Rectangle(0, 0, 500, 1), GammaColor.gammaColor);
                }

                // The copy at mod2 is drawn only if its left edge falls inside the 1280-pixel
                // view. The copy one period to the left is always drawn. With mod2 = 1500, only
                // the copy at -548 is drawn.
                if (mod2 <= 1280)
                {
                    sb.Draw(bg1sky, new Vector2(mod2, y - 512), GammaColor.gammaColor);
                }
                sb.Draw(bg1sky, new Vector2(mod2 - 2048, y - 512), GammaColor.gammaColor);

                if (mod1 <= 1280)
                {
                    // The mountain layer hangs 64 pixels above the baseline.
                    sb.Draw(bg1mountain, new Vector2(mod1, y - 64), GammaColor.gammaColor);
                }
                sb.Draw(bg1mountain, new Vector2(mod1 - 2048, y - 64), GammaColor.gammaColor);
            }
            else
            {
                // Same layout as the opaque branch, tinted with the faded colour so the backdrop
                // underneath shows through.
                if (y - 512 > 0)
                {
                    sb.Draw(bg1sky, new Rectangle(0, 0, 1280, y - 512), new Rectangle(0, 0, 500, 1), new Color(b, b, b, opacity));
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg1sky, new Vector2(mod2, y - 512), new Color(b, b, b, opacity));
                }
                sb.Draw(bg1sky, new Vector2(mod2 - 2048, y - 512), new Color(b, b, b, opacity));

                if (mod1 <= 1280)
                {
                    sb.Draw(bg1mountain, new Vector2(mod1, y - 64), new Color(b, b, b, opacity));
                }
                sb.Draw(bg1mountain, new Vector2(mod1 - 2048, y - 64), new Color(b, b, b, opacity));
            }
        }

        public void drawBackBlueSky(SpriteBatch sb, int x1, int x2, int y, int alpha)
        {
            int b = (int)(alpha * 255f / 100 * GammaColor.gammaMultiply / 255);
            int opacity = (int)(alpha * 255f / 100);

            int mod1 = x1;
            int mod2 = x2;

            while (mod1 < 0)
                mod1 += 2048;

            while (mod2 < 0)
                mod2 += 2048;

            mod1 %= 2048;
            mod2 %= 2048;

            if (alpha == 100)
            {
                if (y - 512 > 0)
                {
                    sb.Draw(bg2sky, new Rectangle(0, 0, 1280, y - 512), new Rectangle(0, 0, 500, 1), GammaColor.gammaColor);
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg2sky, new Vector2(mod2, y - 512), GammaColor.gammaColor);
                }
                sb.Draw(bg2sky, new Vector2(mod2 - 2048, y - 512), GammaColor.gammaColor);

                if (mod1 <= 1280)
                {
                    sb.Draw(bg2greenline, new Vector2(mod1, y - 64), GammaColor.gammaColor);
                }
                sb.Draw(bg2greenline, new Vector2(mod1 - 2048, y - 64), GammaColor.gammaColor);
            }
            else
            {
                if (y - 512 > 0)
                {
                    sb.Draw(bg2sky, new Rectangle(0, 0, 1280, y - 512), new Rectangle(0, 0, 500, 1), new Color(b, b, b, opacity));
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg2sky, new Vector2(mod2, y - 512), new Color(b, b, b, opacity));
                }
                sb.Draw(bg2sky, new Vector2(mod2 - 2048, y - 512), new Color(b, b, b, opacity));

                if (mod1 <= 1280)
                {
                    sb.Draw(bg2greenline, new Vector2(mod1, y - 64), new Color(b, b, b, opacity));
                }
                sb.Draw(bg2greenline, new Vector2(mod1 - 2048, y - 64), new Color(b, b, b, opacity));
            }
        }

        /// <summary>
        /// Same wrapping as the other backdrops, but this one uses its own vertical layout, set
        /// below.
        /// </summary>
        public void drawBackCanion(SpriteBatch sb, int x1, int x2, int y, int alpha)
        {
            int b = (int)(alpha * 255f / 100 * GammaColor.gammaMultiply / 255);
            int opacity = (int)(alpha * 255f / 100);

            int mod1 = x1;
            int mod2 = x2;

            while (mod1 < 0)
                mod1 += 2048;

            while (mod2 < 0)
                mod2 += 2048;

            mod1 %= 2048;
            mod2 %= 2048;

            // The whole backdrop is raised 150 pixels. The canyon's top then sits at the shifted y
            // itself, and the sky's top sits 350 above it. For example, y = 600 puts the canyon at
            // 450 and the sky at 100.
            y -= 150;

            if (alpha == 100)
            {
                // The fill strip covers rows above the sky's top edge, using the shifted y.
                if (y - 350 > 0)
                {
                    sb.Draw(bg3sky, new Rectangle(0, 0, 1280, y - 350), new Rectangle(0, 0, 500, 1), GammaColor.gammaColor);
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg3sky, new Vector2(mod2, y - 350), GammaColor.gammaColor);
                }
                sb.Draw(bg3sky, new Vector2(mod2 - 2048, y - 350), GammaColor.gammaColor);

                if (mod1 <= 1280)
                {
                    sb.Draw(bg3canion, new Vector2(mod1, y), GammaColor.gammaColor);
                }
                sb.Draw(bg3canion, new Vector2(mod1 - 2048, y), GammaColor.gammaColor);
            }
            else
            {
                if (y - 350 > 0)
                {
                    sb.Draw(bg3sky, new Rectangle(0, 0, 1280, y - 350), new Rectangle(0, 0, 500, 1), new Color(b, b, b, opacity));
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg3sky, new Vector2(mod2, y - 350), new Color(b, b, b, opacity));
                }
                sb.Draw(bg3sky, new Vector2(mod2 - 2048, y - 350), new Color(b, b, b, opacity));

                if (mod1 <= 1280)
                {
                    sb.Draw(bg3canion, new Vector2(mod1, y), new Color(b, b, b, opacity));
                }
                sb.Draw(bg3canion, new Vector2(mod1 - 2048, y), new Color(b, b, b, opacity));
            }
        }

        /// <summary>
        /// Same layout as drawBackMountain, except that the hills layer hangs 128 pixels above the
        /// baseline.
        /// </summary>
        public void drawBackHills(SpriteBatch sb, int x1, int x2, int y, int alpha)
        {
            int b = (int)(alpha * 255f / 100 * GammaColor.gammaMultiply / 255);
            int opacity = (int)(alpha * 255f / 100);

            int mod1 = x1;
            int mod2 = x2;

            while (mod1 < 0)
                mod1 += 2048;

            while (mod2 < 0)
                mod2 += 2048;

            mod1 %= 2048;
            mod2 %= 2048;

            if (alpha == 100)
            {
                if (y - 512 > 0)
                {
                    sb.Draw(bg4sky, new Rectangle(0, 0, 1280, y - 512), new Rectangle(0, 0, 500, 1), GammaColor.gammaColor);
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg4sky, new Vector2(mod2, y - 512), GammaColor.gammaColor);
                }
                sb.Draw(bg4sky, new Vector2(mod2 - 2048, y - 512), GammaColor.gammaColor);

                if (mod1 <= 1280)
                {
                    sb.Draw(bg4greenhills, new Vector2(mod1, y - 128), GammaColor.gammaColor);
                }
                sb.Draw(bg4greenhills, new Vector2(mod1 - 2048, y - 128), GammaColor.gammaColor);
            }
            else
            {
                if (y - 512 > 0)
                {
                    sb.Draw(bg4sky, new Rectangle(0, 0, 1280, y - 512), new Rectangle(0, 0, 500, 1), new Color(b, b, b, opacity));
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg4sky, new Vector2(mod2, y - 512), new Color(b, b, b, opacity));
                }
                sb.Draw(bg4sky, new Vector2(mod2 - 2048, y - 512), new Color(b, b, b, opacity));

                if (mod1 <= 1280)
                {
                    sb.Draw(bg4greenhills, new Vector2(mod1, y - 128), new Color(b, b, b, opacity));
                }
                sb.Draw(bg4greenhills, new Vector2(mod1 - 2048, y - 128), new Color(b, b, b, opacity));
            }
        }

        /// <summary>
        /// Same layout as drawBackHills, with the city sky and skyline.
        /// </summary>
        public void drawBackCity(SpriteBatch sb, int x1, int x2, int y, int alpha)
        {
            int b = (int)(alpha * 255f / 100 * GammaColor.gammaMultiply / 255);
            int opacity = (int)(alpha * 255f / 100);

            int mod1 = x1;
            int mod2 = x2;

            while (mod1 < 0)
                mod1 += 2048;

            while (mod2 < 0)
                mod2 += 2048;

            mod1 %= 2048;
            mod2 %= 2048;

            if (alpha == 100)
            {
                if (y - 512 > 0)
                {
                    sb.Draw(bg5sky, new Rectangle(0, 0, 1280, y - 512), new Rectangle(0, 0, 500, 1), GammaColor.gammaColor);
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg5sky, new Vector2(mod2, y - 512), GammaColor.gammaColor);
                }
                sb.Draw(bg5sky, new Vector2(mod2 - 2048, y - 512), GammaColor.gammaColor);

                if (mod1 <= 1280)
                {
                    sb.Draw(bg5city, new Vector2(mod1, y - 128), GammaColor.gammaColor);
                }
                sb.Draw(bg5city, new Vector2(mod1 - 2048, y - 128), GammaColor.gammaColor);
            }
            else
            {
                if (y - 512 > 0)
                {
                    sb.Draw(bg5sky, new Rectangle(0, 0, 1280, y - 512), new Rectangle(0, 0, 500, 1), new Color(b, b, b, opacity));
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg5sky, new Vector2(mod2, y - 512), new Color(b, b, b, opacity));
                }
                sb.Draw(bg5sky, new Vector2(mod2 - 2048, y - 512), new Color(b, b, b, opacity));

                if (mod1 <= 1280)
                {
                    sb.Draw(bg5city, new Vector2(mod1, y - 128), new Color(b, b, b, opacity));
                }
                sb.Draw(bg5city, new Vector2(mod1 - 2048, y - 128), new Color(b, b, b, opacity));
            }
        }

        /// <summary>
        /// The sky is anchored 768 pixels above the baseline instead of 512, so the stretched fill
        /// starts only when y exceeds 768. The foreground sits at y-128.
        /// </summary>
        public void drawBackMaori(SpriteBatch sb, int x1, int x2, int y, int alpha)
        {
            int b = (int)(alpha * 255f / 100 * GammaColor.gammaMultiply / 255);
            int opacity = (int)(alpha * 255f / 100);

            int mod1 = x1;
            int mod2 = x2;

            while (mod1 < 0)
                mod1 += 2048;

            while (mod2 < 0)
                mod2 += 2048;

            mod1 %= 2048;
            mod2 %= 2048;

            if (alpha == 100)
            {
                // The fill rectangle's height is y-768, so it is drawn only when that height is
                // positive.
                if (y - 768 > 0)
                {
                    sb.Draw(bg6sky, new Rectangle(0, 0, 1280, y - 768), new Rectangle(0, 0, 500, 1), GammaColor.gammaColor);
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg6sky, new Vector2(mod2, y - 768), GammaColor.gammaColor);
                }
                sb.Draw(bg6sky, new Vector2(mod2 - 2048, y - 768), GammaColor.gammaColor);

                if (mod1 <= 1280)
                {
                    sb.Draw(bg6maori, new Vector2(mod1, y - 128), GammaColor.gammaColor);
                }
                sb.Draw(bg6maori, new Vector2(mod1 - 2048, y - 128), GammaColor.gammaColor);
            }
            else
            {
                if (y - 768 > 0)
                {
                    sb.Draw(bg6sky, new Rectangle(0, 0, 1280, y - 768), new Rectangle(0, 0, 500, 1), new Color(b, b, b, opacity));
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg6sky, new Vector2(mod2, y - 768), new Color(b, b, b, opacity));
                }
                sb.Draw(bg6sky, new Vector2(mod2 - 2048, y - 768), new Color(b, b, b, opacity));

                if (mod1 <= 1280)
                {
                    sb.Draw(bg6maori, new Vector2(mod1, y - 128), new Color(b, b, b, opacity));
                }
                sb.Draw(bg6maori, new Vector2(mod1 - 2048, y - 128), new Color(b, b, b, opacity));
            }
        }

        /// <summary>
        /// Same layout as drawBackHills, with the last pair of textures.
        /// </summary>
        public void drawBackODC(SpriteBatch sb, int x1, int x2, int y, int alpha)
        {
            int b = (int)(alpha * 255f / 100 * GammaColor.gammaMultiply / 255);
            int opacity = (int)(alpha * 255f / 100);

            int mod1 = x1;
            int mod2 = x2;

            while (mod1 < 0)
                mod1 += 2048;

            while (mod2 < 0)
                mod2 += 2048;

            mod1 %= 2048;
            mod2 %= 2048;

            if (alpha == 100)
            {
                if (y - 512 > 0)
                {
                    sb.Draw(bg7sky, new Rectangle(0, 0, 1280, y - 512), new Rectangle(0, 0, 500, 1), GammaColor.gammaColor);
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg7sky, new Vector2(mod2, y - 512), GammaColor.gammaColor);
                }
                sb.Draw(bg7sky, new Vector2(mod2 - 2048, y - 512), GammaColor.gammaColor);

                if (mod1 <= 1280)
                {
                    sb.Draw(bg7odc, new Vector2(mod1, y - 128), GammaColor.gammaColor);
                }
                sb.Draw(bg7odc, new Vector2(mod1 - 2048, y - 128), GammaColor.gammaColor);
            }
            else
            {
                if (y - 512 > 0)
                {
                    sb.Draw(bg7sky, new Rectangle(0, 0, 1280, y - 512), new Rectangle(0, 0, 500, 1), new Color(b, b, b, opacity));
                }

                if (mod2 <= 1280)
                {
                    sb.Draw(bg7sky, new Vector2(mod2, y - 512), new Color(b, b, b, opacity));
                }
                sb.Draw(bg7sky, new Vector2(mod2 - 2048, y - 512), new Color(b, b, b, opacity));

                if (mod1 <= 1280)
                {
                    sb.Draw(bg7odc, new Vector2(mod1, y - 128), new Color(b, b, b, opacity));
                }
                sb.Draw(bg7odc, new Vector2(mod1 - 2048, y - 128), new Color(b, b, b, opacity));
            }
        }

        /// <summary>
        /// Each 100-step band draws one backdrop opaque, then the next in the order mountain, blue
        /// sky, maori, city, hills, canyon, ODC at opacity counter % 100. The bands are exclusive,
        /// so at most two backdrops are drawn per call. For example, 250 draws maori opaque and
        /// city at 50 percent.
        /// </summary>
        public void drawBack(SpriteBatch sb, int x1, int x2, int y)
        {
            // At exactly 0 the overlay is skipped, so only the mountain shows.
            if (fadeCounter < 100)
            {
                drawBackMountain(sb, x1, x2, y, 100);
                if (fadeCounter > 0)
                    drawBackBlueSky(sb, x1, x2, y, fadeCounter);
            }
            // At exactly 100 the blue sky stands alone, matching how it looked at 99 plus one step
            // of fade.
            if (fadeCounter >= 100 && fadeCounter < 200)
            {
                drawBackBlueSky(sb, x1, x2, y, 100);
                if (fadeCounter > 100 && fadeCounter < 200)
                    drawBackMaori(sb, x1, x2, y, fadeCounter - 100);
            }
            if (fadeCounter >= 200 && fadeCounter < 300)
            {
                drawBackMaori(sb, x1, x2, y, 100);
                if (fadeCounter > 200 && fadeCounter < 300)
                    drawBackCity(sb, x1, x2, y, fadeCounter - 200);
            }
            if (fadeCounter >= 300 && fadeCounter < 400)
            {
                drawBackCity(sb, x1, x2, y, 100);
                if (fadeCounter > 300 && fadeCounter < 400)
                    drawBackHills(sb, x1, x2, y, fadeCounter - 300);
            }
            if (fadeCounter >= 400 && fadeCounter < 500)
            {
                drawBackHills(sb, x1, x2, y, 100);
                if (fadeCounter > 400 && fadeCounter < 500)
                    drawBackCanion(sb, x1, x2, y, fadeCounter - 400);
            }
            if (fadeCounter >= 500 && fadeCounter < 600)
            {
                drawBackCanion(sb, x1, x2, y, 100);
                if (fadeCounter > 500 && fadeCounter < 600)
                    drawBackODC(sb, x1, x2, y, fadeCounter - 500);
            }
            // The last band includes 700, and in it the ODC backdrop is both base and overlay.
            // Counter values above 700 match no band and draw nothing.
            if (fadeCounter >= 600 && fadeCounter <= 700)
            {
                drawBackODC(sb, x1, x2, y, 100);
                if (fadeCounter > 600 && fadeCounter < 700)
                    drawBackODC(sb, x1, x2, y, fadeCounter - 600);
            }

        }

        /// <summary>
        /// wb is the number of transitions to reach. The counter climbs one percent per call until
        /// wb*100, so wb = 3 stops at 300 with the city fully shown. Each transition takes 100
        /// calls. A smaller wb never lowers the counter.
        /// </summary>
        public void updateBack(int wb)
        {
            if (fadeCounter < wb * 100)
                fadeCounter++;

        }
    }
}
