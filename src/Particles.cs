/*
 * Keeps a list of short-lived sprite particles. addPart spawns one at a point with a random
 * velocity, one of two sprite frames and a life of 10. updateParts moves each live particle by its
 * own velocity plus a drift shared by all, then drops it when life reaches 0. drawParts draws each
 * particle as a square that grows as it fades.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsPhoneGame2
{
    public class Particles : GameComponent
    {
        Texture2D tex;
        Random rand;

        public struct TParticles
        {
            public float x, y;
            public float xdir, ydir;
            public int life;
            public int type;
        }

        List<TParticles> parts = new List<TParticles>();

        public Particles(Game game)
            : base(game)
        {
            rand = new Random();
            tex = game.Content.Load<Texture2D>("particles");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public void addPart(float x, float y)
        {
            TParticles p;
            p.x = x;
            p.y = y;
            p.type = 0;
            p.xdir = 0;
            p.ydir = 0;
            p.life = 10;

            // (0..999 - 500) / 50 gives each axis a speed from -10 to about 9.98 pixels per
            // update.
            p.xdir = (rand.Next(1000) - 500) / 50.0f;
            p.ydir = (rand.Next(1000) - 500) / 50.0f;

            // Type is 0 or 1 and selects the 64-pixel column in the particle texture.
            p.type = rand.Next(2);
            parts.Add(p);
        }

        public void updateParts(float xd, float speed)
        {
            TParticles p;
            for (int i = 0; i < parts.Count; i++)
            {
                if (parts[i].life > 0)
                {
                    p = parts[i];
                    p.life = p.life - 1;

                    // xd and speed are added every update to every particle, scaled by 10 and 4,
                    // so they drift together with the scene.
                    p.x = p.x + (p.xdir + xd * 10.0f);
                    p.y = p.y + (p.ydir + speed * 4.0f);

                    parts[i] = p;
                    if(parts[i].life == 0)
                    {
                        // Stepping i back after RemoveAt keeps the element that slid into slot i
                        // from being skipped.
                        parts.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        public void drawParts(SpriteBatch sb)
        {
            for (int i = 0; i < parts.Count; i++)
            {
                // Size grows as life falls. Life 10 gives 66 pixels and life 1 gives 264. The
                // rectangle is centred on the particle's point.
                int size = (13 - parts[i].life) * 22;
                // Opacity falls linearly, from 255 at life 10 to 25 at life 1. The r, g and b
                // channels carry the same premultiplied fade.
                int opacity = parts[i].life * 255 / 10;

                sb.Draw(tex, new Rectangle((int)parts[i].x - size / 2, (int)parts[i].y - size / 2, size, size), new Rectangle(parts[i].type*64, 0, 64, 64), new Color(opacity * GammaColor.gammaMultiply/255, opacity * GammaColor.gammaMultiply / 255, opacity * GammaColor.gammaMultiply / 255, opacity));
            }
        }
    }
}
