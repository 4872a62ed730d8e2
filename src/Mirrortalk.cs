/*
 * Shows timed speech bubbles from a character framed in a mirror as a race advances, with a
 * separate script for each of three characters. reset clears a fixed table of 100 bubble slots and
 * fills it in ascending trigger order, and has to run before update or drawOver. update, called
 * once per tick with speed and race position, activates the current slot when the position passes
 * its trigger, counts it through slide-in, up to three text stages and slide-out, plays cue sounds
 * and then advances aktBubble. drawOver reads the same slot to place the mirror and reveal text,
 * and endTime queues a closing message into the current or next slot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using System;

namespace WindowsPhoneGame2
    {
	/// <summary>
	/// This is a game component that implements IUpdateable.
	/// </summary>
	public class Mirrortalk : Microsoft.Xna.Framework.GameComponent
		{
        /// <summary>
        /// Faces drawn inside the mirror; drawOver picks mrgface for wPlayer 0, sface for 1 and
        /// jjface for 2, each at its own offset.
        /// </summary>
        Texture2D jjface;
        Texture2D sface;
        Texture2D mrgface;
        Texture2D mirror;
        /// <summary>
        /// Read through source rectangles shifted by up to 385 pixels, so its content scrolls
        /// behind the face as posAdd grows.
        /// </summary>
        Texture2D mirrorback;
        Texture2D sbubble;
        SpriteFont bubbleFont;

        /// <summary>
        /// TBubble is a struct, so assignments such as bubbles[i].status = 1 change the array
        /// element in place rather than a copy.
        /// </summary>
        TBubble [] bubbles=new TBubble [100];
        /// <summary>
        /// Selected character, 0 to 2; chooses both the script in reset and the face in drawOver.
        /// </summary>
        int wPlayer;
        /// <summary>
        /// The slot update and drawOver act on; it moves forward by one when a slot finishes its
        /// slide-out.
        /// </summary>
        int aktBubble;
        /// <summary>
        /// Running sum of every speed passed to update, set back to 0 by reset; drives the
        /// background scroll.
        /// </summary>
        float posAdd;
        /// <summary>
        /// Last position passed to update, read by endTime to choose its message.
        /// </summary>
        float mPos;

        // for sound only
        SoundEffect meldungFX;
        /// <summary>
        /// One reusable instance per sound, each played at a fixed volume whenever update reaches a
        /// cue.
        /// </summary>
        SoundEffectInstance meldung;
        SoundEffect swooshFX;
        SoundEffectInstance swoosh;


		/// <summary>
		/// Loads every texture, font and sound; the bubble table keeps default struct values until
		/// reset fills it.
		/// </summary>
		public Mirrortalk (Game game): base(game)
			{
            bubbleFont = game.Content.Load<SpriteFont>("Latha");
            mrgface = game.Content.Load<Texture2D>("mirror/gatlinface");
            jjface = game.Content.Load<Texture2D>("mirror/jjplayers");
            sface = game.Content.Load<Texture2D>("mirror/swplayer");
            mirror = game.Content.Load<Texture2D>("mirror/rspiegel");
            mirrorback = game.Content.Load<Texture2D>("mirror/mirrorback");
            sbubble = game.Content.Load<Texture2D>("mirror/speechbubble");

            meldungFX = game.Content.Load<SoundEffect>("mirror/meldung");
            meldung = meldungFX.CreateInstance();
            meldung.Volume = 0.2f;

            swooshFX = game.Content.Load<SoundEffect>("mirror/swoosh");
            swoosh = swooshFX.CreateInstance();
            swoosh.Volume = 0.5f;
			}

        /// <summary>
        /// Must be called inside an open SpriteBatch; it also advances the typewriter counters, so
        /// stage two and three text reveals two characters per call.
        /// </summary>
        public void drawOver(SpriteBatch sb)
            {
            // Only a slot in status 1 is drawn; a waiting slot draws nothing.
            if (bubbles[aktBubble].status==0) return;
            if (bubbles[aktBubble].status == 2) return;

            int x, y,px,py;

            // Scroll offset that wraps every 386 pixels: posAdd 40 gives 400 % 386 = 14.
            int u = (int)(Math.Round(posAdd * 10f))%386;

            x = 365;
            // Quadratic slide: pretime 50 gives 2500 / 5 = 500, so y = -430 above the screen;
            // pretime 20 gives 70 - 80 = -10; pretime 0 with aftertime 50 rests at 70, and
            // aftertime falling to 0 lifts it back to -430.
            y = 70 - bubbles[aktBubble].pretime * bubbles[aktBubble].pretime / 5-(bubbles[aktBubble].aftertime-50)*(bubbles[aktBubble].aftertime-50)/5;

            // Background strips come first, then the face, then the mirror frame, so each later
            // draw lies over the earlier ones.
            sb.Draw(mirrorback, new Vector2(x + 21, y + 42), new Rectangle(21+u, 0, 329, 84), GammaColor.gammaColor);
            sb.Draw(mirrorback, new Vector2(x + 9, y + 67), new Rectangle(9+u, 25, 12, 59), GammaColor.gammaColor);
            sb.Draw(mirrorback, new Vector2(x + 350, y + 70), new Rectangle(350+u, 28, 12, 57), GammaColor.gammaColor);
            if (wPlayer==0) sb.Draw(mrgface, new Vector2(x + 28, y + 35), GammaColor.gammaColor);
            if (wPlayer==1) sb.Draw(sface, new Vector2(x + 23, y + 42), GammaColor.gammaColor);
            if (wPlayer==2) sb.Draw(jjface, new Vector2(x + 32, y + 41), GammaColor.gammaColor);
            
            sb.Draw(mirror, new Vector2(x, y), GammaColor.gammaColor);

            px = 530;
            py = 150;
            // Text appears only while the mirror is fully in place, after slide-in ends and before
            // slide-out starts.
            if (bubbles[aktBubble].pretime == 0 && bubbles[aktBubble].aftertime == 50) 
                {
               sb.Draw(sbubble, new Vector2(px+0, py+0*10), GammaColor.gammaColor);
                // Stage one shows s1 and s2 whole, without the typewriter reveal.
                if (bubbles[aktBubble].time1 > 0) 
                    {
                    string wort;
                    string wort2;
                    int wyy=0;

                    wort = bubbles[aktBubble].s1;
                    // With no second line, the first moves down 15 pixels toward the middle of the
                    // two line positions.
                    if (bubbles[aktBubble].s2 == "") wyy = 15;
                    wort2 = bubbles[aktBubble].s2;
                    // Each line is centred on x = px + 208 by subtracting half its measured width.
                    sb.DrawString(bubbleFont, wort, new Vector2(px + 208 - bubbleFont.MeasureString(wort).X / 2, py + 10+wyy), Color.Black);
                    sb.DrawString(bubbleFont, wort2, new Vector2(px + 208- bubbleFont.MeasureString(wort2).X / 2, py + 35), Color.Black);
                    }
                if (bubbles[aktBubble].time1 == 0 && bubbles[aktBubble].time2 > 0)
                    {
                    // Counted per drawOver call, not per update, so reveal speed follows the draw
                    // rate.
                    bubbles[aktBubble].b2count ++;
                    int wchar = bubbles[aktBubble].b2count * 2;

                    string wort;
                    string wort2;
                    string wort21;
                    string wort22;

                    wort = bubbles[aktBubble].s3;
                    wort21 = bubbles[aktBubble].s3;
                    // Keeps the first wchar characters of s3; for s3 = "... me, the client" (18
                    // characters), b2count 5 gives wchar 10 and shows "... me, th".
                    if (wchar < wort21.Length) wort21 = wort21.Remove(wchar, wort21.Length - wchar);

                    wort2 = bubbles[aktBubble].s4;
                    wort22 = "";
                    // The second line starts once the first is complete and shows wchar -
                    // s3.Length characters; b2count 12 gives wchar 24, so 6 characters of s4.
                    if (wchar >= wort.Length)
                        {
                        wort22 = wort2;
                        if (wchar - wort.Length < wort2.Length)
                            wort22 = wort22.Remove(wchar - wort.Length, wort2.Length - (wchar - wort.Length));
                        }

                    int wyy = 0;
                    if (bubbles[aktBubble].s4 == "") wyy = 15;
                    // Positions use the width of the full strings, not the partial ones, so text
                    // grows rightwards without its start moving.
                    sb.DrawString(bubbleFont, wort21, new Vector2(px + 208 - bubbleFont.MeasureString(wort).X / 2, py + 10+ wyy), Color.Black);
                    sb.DrawString(bubbleFont, wort22, new Vector2(px + 208 - bubbleFont.MeasureString(wort2).X / 2, py + 35), Color.Black);
                   }

                // Stage three repeats the stage-two reveal with s5, s6 and b3count.
                if (bubbles[aktBubble].time1 == 0 && bubbles[aktBubble].time2 == 0 && bubbles[aktBubble].time3 > 0)
                    {
                    bubbles[aktBubble].b3count ++;
                    int wchar = bubbles[aktBubble].b3count * 2;

                    string wort;
                    string wort2;
                    string wort21;
                    string wort22;

                    wort = bubbles[aktBubble].s5;
                    wort21 = bubbles[aktBubble].s5;
                    if (wchar < wort21.Length) wort21 = wort21.Remove(wchar, wort21.Length - wchar);

                    wort2 = bubbles[aktBubble].s6;
                    wort22 = "";
                    if (wchar >= wort.Length)
                        {
                        wort22 = wort2;
                        if (wchar - wort.Length < wort2.Length)
                            wort22 = wort22.Remove(wchar - wort.Length, wort2.Length - (wchar - wort.Length));
                        }
                    int wyy = 0;
                    if (bubbles[aktBubble].s6 == "") wyy = 15;
                    sb.DrawString(bubbleFont, wort21, new Vector2(px + 208 - bubbleFont.MeasureString(wort).X / 2, py + 10+ wyy), Color.Black);
                    sb.DrawString(bubbleFont, wort22, new Vector2(px + 208 - bubbleFont.MeasureString(wort2).X / 2, py + 35), Color.Black);
                    }

                }
            }

        /// <summary>
        /// Writes the script in ascending trigger position, which matters because update only tests
        /// the slot at aktBubble; a whichPlayer other than 0, 1 or 2 leaves every slot blank.
        /// </summary>
        public void reset(int whichPlayer)
            {

            for (int i = 0; i < 100; i++)
                {
                // Unused slots get a trigger of 1000000, so update activates them only if position
                // exceeds that.
                bubbles[i].position = 1000000;
                bubbles[i].s1="";
                bubbles[i].s2="";
                bubbles[i].s3="";
                bubbles[i].s4="";
                bubbles[i].s5="";
                bubbles[i].s6="";
                // A stage time of 0 skips that stage, so a bubble with only time1 set shows a
                // single stage.
                bubbles[i].time1=0;
                bubbles[i].time2=0;
                bubbles[i].time3=0;
                bubbles[i].status = 0;
                // Both slide counters start at 50 update calls: pretime times the slide-in,
                // aftertime the slide-out.
                bubbles[i].pretime=50;
                bubbles[i].aftertime=50;

                bubbles[i].b1count=0;
                bubbles[i].b2count=0;
                bubbles[i].b3count=0;
                }
            wPlayer=whichPlayer;
            posAdd = 0;

            aktBubble = 0;
            int i1 = 0;

            // Each script fills consecutive slots from 0 through i1; a time of 250 means 250
            // update calls for that stage.
            if (wPlayer==0)
                {
                
                bubbles[i1].position = 500;
                bubbles[i1].s1 = "Veni vidi vici!";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 6600;
                bubbles[i1].s1 = "To win the race";
                bubbles[i1].s2 = "should by easy!";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 8500;
                bubbles[i1].s1 = "Ok, the first checkpoint...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... more to come.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 12700;
                bubbles[i1].s1 = "I'm not a good guy.";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 14500;
                bubbles[i1].s1 = "In fact...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... I'm the evil one.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 22000;
                bubbles[i1].s1 = "Do you know...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... how I earn my money?";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 25000;
                bubbles[i1].s1 = "My last job...";
                bubbles[i1].time1 = 200;
                bubbles[i1].s3 = "... was a desaster.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 30000;
                bubbles[i1].s1 = "Usually, there is only...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... me, the client";
                bubbles[i1].s4 = "and the target. ...";
                bubbles[i1].time2 = 250;
                bubbles[i1].s5 = "... Not a fourth";
                bubbles[i1].s6 = "person.";
                bubbles[i1].time3 = 250;
                i1++;
                bubbles[i1].position = 33000;
                bubbles[i1].s1 = "She is in jail now.";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 37000;
                bubbles[i1].s1 = "My secret is save...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... for now.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 43000;
                bubbles[i1].s1 = "This is a dangerous area. ...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... My last target";
                bubbles[i1].s4 = "lies here...";
                bubbles[i1].time2 = 250;
                bubbles[i1].s5 = "... with a bullet";
                bubbles[i1].s6 = "in his head.";
                bubbles[i1].time3 = 250;
                i1++;
                bubbles[i1].position = 46000;
                bubbles[i1].s1 = "Hehe, spooky bridge.";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 49000;
                bubbles[i1].s1 = "Last stage...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... no problem for me!";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 56300;
                bubbles[i1].s1 = "No problem. ...";
                bubbles[i1].time1 = 200;
                bubbles[i1].s3 = "... Just like I sayed!";
                bubbles[i1].time2 = 500;
                }
            
            if (wPlayer==1)
                {
                bubbles[i1].position = 500;
                bubbles[i1].s1 = "Haha, kiss my *** gentlemen,";
                bubbles[i1].s2 = "I win this race!";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "My delicious back...";
                bubbles[i1].time2 = 250;
                bubbles[i1].s5 = "... is all you'll be seeing!";
                bubbles[i1].time3 = 250;
                i1++;
                bubbles[i1].position = 6600;
                bubbles[i1].s1 = "Usually I race";
                bubbles[i1].s2 = "for fun. ...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... Not this time.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 8500;
                bubbles[i1].s1 = "The first checkpoint. ...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... Off to the next!";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 12700;
                bubbles[i1].s1 = "I have a mission here.";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 14500;
                bubbles[i1].s1 = "It's because of...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... my sister.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 22000;
                bubbles[i1].s1 = "I really need...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... the pricing money.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 25000;
                bubbles[i1].s1 = "I will pay...";
                bubbles[i1].time1 = 200;
                bubbles[i1].s3 = "... her bail.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 30000;
                bubbles[i1].s1 = "I just know...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... she is innocent.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 33000;
                bubbles[i1].s1 = "I hope I can...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... get her";
                bubbles[i1].s4 = "out of jail.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 37000;
                bubbles[i1].s1 = "I love her!";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 43000;
                bubbles[i1].s1 = "She has always been...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... a little on";
                bubbles[i1].s4 = "the edge. ...";
                bubbles[i1].time2 = 250;
                bubbles[i1].s5 = "... But she is not";
                bubbles[i1].s6 = "a murderer!!";
                bubbles[i1].time3 = 250;
                i1++;
                bubbles[i1].position = 46000;
                bubbles[i1].s1 = "I hate this place.";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 49000;
                bubbles[i1].s1 = "Last stage. ...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... Time to focus!!";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 53000;
                bubbles[i1].s1 = "I'm almost there!";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 56300;
                bubbles[i1].s1 = "Yeehaa! Now I got";
                bubbles[i1].time1 = 200;
                bubbles[i1].s3 = "the pricing money!";
                bubbles[i1].time2 = 500;
                }

            if (wPlayer==2)
                {
                bubbles[i1].position = 500;
                bubbles[i1].s1 = "Here I go again";
                bubbles[i1].s2 = "on my own.";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 6600;
                bubbles[i1].s1 = "I need to win this race!";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 8500;
                bubbles[i1].s1 = "Bingo, first checkpoint!";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 12700;
                bubbles[i1].s1 = "I met her right here,";
                bubbles[i1].s2 = "at this beach!";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 14500;
                bubbles[i1].s1 = "But suddenly she was gone. ...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... I wonder where she is now.";
                bubbles[i1].time2 = 250;

                // In trial mode an extra bubble at 17000 goes between 14500 and 22000, moving
                // later entries up one slot while keeping the order ascending.
                if (Guide.IsTrialMode)
                    {
                    i1++;
                    bubbles[i1].position = 17000;
                    bubbles[i1].s1 = "Just 30 additional seconds? ...";
                    bubbles[i1].time1 = 250;
                    bubbles[i1].s3 = "... That's a Joke!!";
                    bubbles[i1].time2 = 250;
                    }

                i1++;
                bubbles[i1].position = 22000;
                bubbles[i1].s1 = "Rumors have it ...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... that she is in trouble.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 25000;
                bubbles[i1].s1 = "I had so many girls";
                bubbles[i1].s2 = "in my life. ...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... But now I'm a victim ...";
                bubbles[i1].time2 = 250;
                bubbles[i1].s5 = "... of love.";
                bubbles[i1].time3 = 250;
                i1++;
                bubbles[i1].position = 30000;
                bubbles[i1].s1 = "Damn!";
                bubbles[i1].s2 = "I can't forget her!";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 33000;
                bubbles[i1].s1 = "Home, sweet home.";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 37000;
                bubbles[i1].s1 = "We only...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... spent so few days together.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 43000;
                bubbles[i1].s1 = "I still think...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... I can make her mine.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 46000;
                bubbles[i1].s1 = "Let's try to leave...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... this stage behind us.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 49000;
                bubbles[i1].s1 = "Ok, last stage!! ...";
                bubbles[i1].time1 = 250;
                bubbles[i1].s3 = "... This is my chance.";
                bubbles[i1].time2 = 250;
                i1++;
                bubbles[i1].position = 53000;
                bubbles[i1].s1 = "I can make it!!";
                bubbles[i1].time1 = 250;
                i1++;
                bubbles[i1].position = 56300;
                bubbles[i1].s1 = "Yeah!";
                bubbles[i1].time1 = 200;
                bubbles[i1].s3 = "I made it!!";
                bubbles[i1].s4 = "I won!!";
                bubbles[i1].time2 = 500;
                }
            }

        /// <summary>
        /// Writes a closing message, chosen by character and by the last position, with trigger 0
        /// so update activates it as soon as its slot is current and the race position is above 0.
        /// </summary>
        public void endTime()
            {
            int i = aktBubble;
            // A slot already showing is left alone and the message goes into the next one, to
            // follow once the current bubble ends.
            if (bubbles[aktBubble].status == 1)
                i++;
            int j=0;
            // Offset within a repeating 8000-unit span, measured from 200 below position 12000 and
            // from 300 above; mPos 7700 gives 7500, while mPos 15500 gives 15200 % 8000 = 7200.
            if (mPos < 12000)
                j = ((int)mPos - 200) % 8000;
            else
                j = ((int)mPos - 300) % 8000;
            
            // j above 7400, the last 600 units of a span, selects the "so close" text.
            if (wPlayer==1)
                if (j>7400)
                    {
                    bubbles[i].position =0;
                    bubbles[i].s1 = "No, so close to the next checkpoint!";
                    // time1 500 with time2 and time3 zeroed makes one longer stage, and pretime
                    // and aftertime set to 50 give it the normal slide-in and slide-out.
                    bubbles[i].time1 = 500;
                    bubbles[i].time2 = 0;
                    bubbles[i].time3 = 0;
                    bubbles[i].pretime = 50;
                    bubbles[i].aftertime = 50;
                    }
                else
                    {
                    bubbles[i].position = 0;
                    bubbles[i].s1 = "Oh my god!";
                    bubbles[i].s2 = "";
                    bubbles[i].time1 = 500;
                    bubbles[i].time2 = 0;
                    bubbles[i].time3 = 0;
                    bubbles[i].pretime = 50;
                    bubbles[i].aftertime = 50;
                    }
            if (wPlayer == 2)
                if (j > 7400)
                    {
                    bubbles[i].position = 0;
                    bubbles[i].s1 = "Oh no, so close to";
                    bubbles[i].s2 = "the next checkpoint!";
                    bubbles[i].time1 = 500;
                    bubbles[i].time2 = 0;
                    bubbles[i].time3 = 0;
                    bubbles[i].pretime = 50;
                    bubbles[i].aftertime = 50;
                    }
                else if (Guide.IsTrialMode)
                    {
                    bubbles[i].position = 0;
                    bubbles[i].s1 = "Damn!";
                    bubbles[i].s2 = "No chance in trial-mode!";
                    bubbles[i].time1 = 500;
                    bubbles[i].time2 = 0;
                    bubbles[i].time3 = 0;
                    bubbles[i].pretime = 50;
                    bubbles[i].aftertime = 50;
                    }
                else
                    {
                    bubbles[i].position = 0;
                    bubbles[i].s1 = "Damn!";
                    bubbles[i].s2 = "";
                    bubbles[i].time1 = 500;
                    bubbles[i].time2 = 0;
                    bubbles[i].time3 = 0;
                    bubbles[i].pretime = 50;
                    bubbles[i].aftertime = 50;
                    }
            if (wPlayer == 0)
                if (j > 7400)
                    {
                    bubbles[i].position = 0;
                    bubbles[i].s1 = "Ahhrrrrgh! So close!!";
                    bubbles[i].time1 = 500;
                    bubbles[i].time2 = 0;
                    bubbles[i].time3 = 0;
                    bubbles[i].pretime = 50;
                    bubbles[i].aftertime = 50;
                    }
                else
                    {
                    bubbles[i].position = 0;
                    bubbles[i].s1 = "Ahhrrrrgh!!";
                    bubbles[i].s2 = "";
                    bubbles[i].time1 = 500;
                    bubbles[i].time2 = 0;
                    bubbles[i].time3 = 0;
                    bubbles[i].pretime = 50;
                    bubbles[i].aftertime = 50;
                    }

            }
	
		
		/// <summary>
		/// Per-tick state machine for the current slot: speed feeds the scroll, and position is
		/// compared with the slot's trigger.
		/// </summary>
		public void update(float speed, float position)
            {
            mPos = position;
			posAdd +=speed;

            

            // Activation needs position strictly above the trigger, so a bubble at 500 starts once
            // position passes 500.
            if (bubbles[aktBubble].position < position && bubbles[aktBubble].status == 0)
                {
                bubbles[aktBubble].status = 1;
                }

            if (bubbles[aktBubble].status == 1)
                {

                // pretime counts 50 down to 0; the first tick (49) plays meldung and reaching 0
                // plays swoosh as the bubble settles.
                if (bubbles[aktBubble].pretime > 0)
                    {
                    bubbles[aktBubble].pretime--;
                    if (bubbles[aktBubble].pretime == 49) meldung.Play();
                    if (bubbles[aktBubble].pretime == 0) swoosh.Play();
                    }
                // The stage checks run in sequence on freshly changed values, so one call can end
                // a stage and start the next: a bubble with only time1 = 250 finishes after 348
                // calls, not 350, because pretime and time1 share call 50 and time1 and aftertime
                // share call 299.
                if (bubbles[aktBubble].pretime == 0 && bubbles[aktBubble].time1 > 0)
                    {
                    bubbles[aktBubble].time1--;
                    // A swoosh marks each switch into a following stage that has time left.
                    if (bubbles[aktBubble].time1 == 0 && bubbles[aktBubble].time2 > 0) swoosh.Play();
                    }
                if (bubbles[aktBubble].time1 == 0 && bubbles[aktBubble].time2 > 0)
                    {
                    bubbles[aktBubble].time2--;
                    if (bubbles[aktBubble].time2 == 0 && bubbles[aktBubble].time3 > 0) swoosh.Play();
                    }
                if (bubbles[aktBubble].time1==0 && bubbles[aktBubble].time2==0 && bubbles[aktBubble].time3>0)
                    {
                    bubbles[aktBubble].time3--;
                    }
                // Slide-out begins only after all three stage times have reached 0.
                if (bubbles[aktBubble].time1 == 0 && bubbles[aktBubble].time2 == 0 && bubbles[aktBubble].time3 == 0 && bubbles[aktBubble].aftertime>0)
                    {
                    bubbles[aktBubble].aftertime--;
                    }
                // The slot is marked shown and the next slot is then tested against its own
                // trigger from the next call on.
                if (bubbles[aktBubble].aftertime == 0)
                    {
                    bubbles[aktBubble].status = 2;
                    aktBubble++;
                    }
                }
			}
	

        /// <summary>
        /// One scripted bubble: a trigger position, up to three two-line stages and the counters
        /// that pace them.
        /// </summary>
        public struct TBubble
            {
            /// <summary>
            /// Race position that update requires the current position to exceed before it
            /// activates this bubble.
            /// </summary>
            public float position;
            public string s1;
            public string s2;
            public string s3;
            public string s4;
            public string s5;
            public string s6;

            /// <summary>
            /// Stage lengths in update calls for s1/s2, s3/s4 and s5/s6; 0 skips the stage.
            /// </summary>
            public int time1;
            public int time2;
            public int time3;
            /// <summary>
            /// Slide-in and slide-out countdowns from 50; drawOver derives the mirror height from
            /// both.
            /// </summary>
            public int pretime;
            public int aftertime;

            public int b1count;
            /// <summary>
            /// Typewriter counters raised by drawOver during stages two and three; reset sets them
            /// to 0.
            /// </summary>
            public int b2count;
            public int b3count;

            public int status; // 0-not shown, 1-showing, 2-shown
            }



		}
	}
