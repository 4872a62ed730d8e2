/*
 * Runs the high score screen shown after a run or from the menu. It keeps a ten-entry score table
 * and three story-completion flags, and stores them through EasyStorage as plain text lines.
 * `initialize` loads the assets and sets default data. Each visit then calls `resetWithInit`,
 * which reads the file once, inserts any new score, sets flags, saves and picks a starting state.
 * Every frame, `updateScreen` moves a small state machine (-2 ending picture, 0 map animation, 1
 * table, 4 fade-out) and `drawScreen` paints the current state from the shared static counters.
 * `saveDevice` must be assigned before `resetWithInit`, since it is used without a null check.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using EasyStorage;


namespace WindowsPhoneGame2
{
    class Highscorescreen
    {
                
        public static Texture2D hintergrund;
        public static Texture2D entryback;
        public static Texture2D highhead;

        public static Texture2D mapleft;
        public static Texture2D mapright;
        public static Texture2D mapdown;
        public static Texture2D redsquare;
        public static Texture2D cynthiaback;
        public static Texture2D jjback;
        public static Texture2D gatlinback;

        public static Texture2D redcar;
        public static Texture2D bluecar;
        public static Texture2D yellowcar;

        public static Texture2D backtomenu;
        public static Texture2D star;
        public static Texture2D threestar;
        public static Texture2D woman;
        public static Texture2D overdrive;


        /// <summary>
        /// Screen phase; after `resetWithInit` it is -2 (ending picture), 0 (map) or 1 (table), and
        /// `updateScreen` moves it on to 4 when the table is dismissed.
        /// </summary>
        public static int state;
        /// <summary>
        /// Frames spent in state 4; it drives the music fade and the `fadeOut` overlay.
        /// </summary>
        public static int counter;
        /// <summary>
        /// Frames spent in state 1; the table slide-in and the back-to-menu alpha are computed from
        /// it.
        /// </summary>
        public static int highincount;
        /// <summary>
        /// Row index of the score just inserted, drawn in yellow; `resetWithInit` sets -100 so no
        /// row matches when nothing was inserted.
        /// </summary>
        public static int sortinplace;

        /// <summary>
        /// Frames spent in state 0; it times the map slide-in, the bar growth and the slide-out.
        /// </summary>
        public static int allcount;
        /// <summary>
        /// Progress value scaled by 526/56000 into pixels of bar length, e.g. 28000 gives 263
        /// pixels.
        /// </summary>
        public static int mDone;

        /// <summary>
        /// Driver number 1 to 3 choosing the ending picture and car sprite; 0 draws neither.
        /// </summary>
        public static int whichPic;
        /// <summary>
        /// Ending picture timer: 0 to 60 fades in, holds at 60 until a button press, 61 to 120
        /// fades out.
        /// </summary>
        public static int picFader;
        /// <summary>
        /// Number of playthrough flags equal to "y", so 0 to 3.
        /// </summary>
        public static int starCount;

        /// <summary>
        /// Frames since reset, used capped at 255 as the alpha of the silhouette.
        /// </summary>
        public static int wCount;

        public static HighScoreData highData;

        public static IAsyncSaveDevice saveDevice;
        /// <summary>
        /// Makes the file get read only on the first `resetWithInit` after `initialize`, so later
        /// visits keep the in-memory table.
        /// </summary>
        public static bool einmalGeladen = false;
        
        /// <summary>
        /// Writes 23 lines: ten score/name pairs in rank order, then the three flags. `loadAll`
        /// reads the same order, so both must change together.
        /// </summary>
        public static void saveAll()
        {            
            if (saveDevice.IsReady)
            {
                saveDevice.SaveAsync(
                Global.containerName,
                    Global.fileName_highscores,
                    stream =>
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                writer.WriteLine(highData.Score[i]);
                                writer.WriteLine(highData.PlayerName[i]);
                            }

                            
                            writer.WriteLine(highData.playthrough1);
                            writer.WriteLine(highData.playthrough2);
                            writer.WriteLine(highData.playthrough3);
                        }
                    });
            }
     

            // Set to the map phase whether or not the device was ready; `resetWithInit` may
            // override this afterwards.
            state = 0;
        }

        /// <summary>
        /// If the file is absent, `highData` keeps the defaults from `initialize`. A non-numeric
        /// score line, or one past the end of the stream, makes `Int32.Parse` throw.
        /// </summary>
        public static void loadAll()
        {
            if (saveDevice.FileExists(Global.containerName, Global.fileName_highscores))
            {
                saveDevice.Load(
                Global.containerName,
                 Global.fileName_highscores,
                 stream =>
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    for (int i = 0; i < 10; i++)
                    {    
                        highData.Score[i] = Int32.Parse(reader.ReadLine());
                        highData.PlayerName[i] = reader.ReadLine();
                    }

                    highData.playthrough1 = reader.ReadLine();
                    highData.playthrough2 = reader.ReadLine();
                    highData.playthrough3 = reader.ReadLine();
                }
            });
            }

        }

        /// <summary>
        /// Inserts `score` above the first entry it strictly beats, so a tie ranks below the older
        /// entry. Example: table 500, 400, 300 and then zeros, new score 400: slot 2 is chosen,
        /// entries 2 to 8 move down one place and the old tenth entry is dropped.
        /// </summary>
        public static void addHighscore(int score)
        {
            // 15 is outside 0..9 and marks "no slot found", so a score not beating any entry
            // changes nothing.
            int eintragen=15;
            for (int i = 0; i < 10; i++)
            {
                if (highData.Score[i] < score)
                {
                    eintragen = i;
                    sortinplace = i;
                    break;
                }
            }

            if (eintragen != 15)
            {
                // Shifts from the bottom up so each entry is copied before it is overwritten.
                for (int i = 9; i > eintragen; i--)
                {
                    highData.Score[i] = highData.Score[i - 1];
                    highData.PlayerName[i] = highData.PlayerName[i - 1];

                }
                highData.Score[eintragen] = score;
                highData.PlayerName[eintragen] = Global.myName;
            }

        }

      
        public static SpriteFont highFont;
        public static SpriteFont highfont2;

        /// <summary>
        /// Loads every texture and font and resets the counters. It must run before the other
        /// methods, because they all read these static fields.
        /// </summary>
        public static void initialize(Game game)
        {
            overdrive = game.Content.Load<Texture2D>("highscorescreen/overdrive");
          
            star = game.Content.Load<Texture2D>("highscorescreen/star");
            threestar = game.Content.Load<Texture2D>("highscorescreen/threestars");

            backtomenu = game.Content.Load<Texture2D>("backtomenu");

            redcar = game.Content.Load<Texture2D>("highscorescreen/redcar");
            bluecar = game.Content.Load<Texture2D>("highscorescreen/bluecar");
            yellowcar = game.Content.Load<Texture2D>("highscorescreen/yellowcar");

            hintergrund = game.Content.Load<Texture2D>("highscorescreen/highscorescreen");
            entryback = game.Content.Load<Texture2D>("highscorescreen/entryback");
            highhead = game.Content.Load<Texture2D>("highscorescreen/highscores");


            mapleft = game.Content.Load<Texture2D>("highscorescreen/mapleft");
            mapright = game.Content.Load<Texture2D>("highscorescreen/mapright");
            mapdown = game.Content.Load<Texture2D>("highscorescreen/mapdown");
            redsquare = game.Content.Load<Texture2D>("highscorescreen/redsquare");
            
            highFont = game.Content.Load<SpriteFont>("consolas"); 
            highfont2 = game.Content.Load<SpriteFont>("consolas2");


            cynthiaback = game.Content.Load<Texture2D>("highscorescreen/cynthia_end");
            jjback = game.Content.Load<Texture2D>("highscorescreen/jj_end");
            gatlinback = game.Content.Load<Texture2D>("highscorescreen/mrg_end");
            woman = game.Content.Load<Texture2D>("highscorescreen/womansil");

            state = -1;
            highincount = 0;
            counter = 0;

            // Cleared so the next `resetWithInit` reads the saved file over the defaults set
            // below.
            einmalGeladen = false;

            allcount = 0;

            wCount = 0;

            // Unsaved defaults: "---" with score 0 in every row and every flag "n".
            highData = new HighScoreData(10);

           for (int i = 0; i < 10; i++)
            {
                highData.PlayerName[i] = "---";
                highData.Score[i] = 0;

            }
           highData.playthrough1 = "n";
           highData.playthrough2 = "n";
           highData.playthrough3 = "n";
               

      
        }

        /// <summary>
        /// A negative `newScore` means the table is only viewed: nothing is inserted or saved and
        /// the screen opens in state 1. Otherwise the score is inserted, the flag for driver 1 to 3
        /// is set when `endStory` is true, and the data is saved, which leaves state 0.
        /// </summary>
        public static void resetWithInit(int mapDone, int newScore, int whichDriver, bool endStory)
        {
            state = -1;
            counter = 0;
            highincount = 0;
            sortinplace = -100;

            allcount = 0;
            whichPic = 0;
            picFader = 0;
            wCount=0;

            mDone = mapDone;

            if (!einmalGeladen)
            {
                loadAll();
                einmalGeladen = true;
            }

           
            if (newScore >= 0)
            {
                state = -1;
                addHighscore(newScore);
                if (endStory)
                {
                    if (whichDriver == 1)
                        highData.playthrough1 = "y";
                    if (whichDriver == 2)
                        highData.playthrough2 = "y";
                    if (whichDriver == 3)
                        highData.playthrough3 = "y";
                }


                saveAll();

            }
            else
                state = 1;

            // Counted after the flags may have changed, so finishing the third story shows three
            // stars on the same visit.
            starCount = 0;
            if (highData.playthrough1 == "y")
                starCount++;
            if (highData.playthrough2 == "y")
                starCount++;
            if (highData.playthrough3 == "y")
                starCount++;
                     
                
            if (whichDriver > 0)
                whichPic = whichDriver;

            // An ending overrides the earlier state so the sequence becomes picture, then map,
            // then table.
            if (endStory)
            {
                state = -2;
     
            }

          
        }

        
        /// <summary>
        /// Swoosh-blends the background in according to `progress`.
        /// </summary>
        public static void fadeIn(SpriteBatch sb, float progress)
        {         
            Blending.fadePictureBlockSwooshOut(sb, hintergrund, progress);           
        }



        /// <summary>
        /// Layers are drawn in order: background, silhouette, then the parts for the current state.
        /// State 4 still matches `state &gt;= 1`, so the table stays visible under the fade-out.
        /// </summary>
        public static void drawScreen(SpriteBatch sb)
        {
            sb.Draw(hintergrund, new Vector2(0,0), GammaColor.gammaColor);

            if (starCount == 3)
            {
                int s=wCount;
                if(s>255)
                    s=255;

                sb.Draw(woman, new Vector2(504, 318), new Color(s,s,s,s));
            }

            if (state == -2)
            {
                int fade = 255;
                if (picFader < 60)
                    fade = (picFader*255)/60;
                if (picFader > 60)
                    fade = 255 - ((picFader-60) * 255) / 60;

                if (whichPic == 3)
                    sb.Draw(jjback, new Vector2(0, 0), new Color(fade, fade, fade,fade));
                if (whichPic == 2)
                    sb.Draw(cynthiaback, new Vector2(0, 0), new Color(fade, fade, fade, fade));
                if (whichPic == 1)
                    sb.Draw(gatlinback, new Vector2(0, 0), new Color(fade, fade, fade, fade));
            }

            if (state == 0)
            {
                // The map slides in from the left: `b` runs from -100 to 0 over the first 100
                // frames, so `offsetX` goes from -2540 to -40.
                int yoffset = -40;

                int b = allcount - 100;
                if (b > 0)
                    b = 0;
                int offsetX = -(b * b) / 4-40;


                // Once the bar has had time to fill plus a pause (pixels + 350 frames), the map
                // slides out to the right. It reaches +2460 when `updateScreen` switches to state
                // 1, 100 frames later.
                if (allcount > (526 * mDone) / 56000 + 350)
                {
                    b = allcount - ((526 * mDone) / 56000 + 350);
                    offsetX = (b * b) / 4 - 40;
     
                }



                sb.Draw(mapdown, new Vector2(396+offsetX, 122+yoffset), GammaColor.gammaColor);
                // The bar grows one pixel per frame after frame 100, capped at the scaled
                // progress.
                int distanceTravelled = allcount - 100;
                if (distanceTravelled < 0)
                    distanceTravelled = 0;

                int mapEnd = (526 * mDone) / 56000;
                if (distanceTravelled < mapEnd)
                    mapEnd = distanceTravelled;

                // The bar is a staircase of full 156x76 blocks, each 75 right and 76 up from the
                // last, plus one block `mapEnd % 76` tall. Example: `mapEnd` 200 gives two full
                // blocks and a 48-pixel piece.
                int voll = mapEnd / 76;
                for (int i = 0; i < voll; i++)
                {
                    sb.Draw(redsquare, new Rectangle(450+i*75+offsetX, 651 - 76 * (i + 1)+yoffset, 156, 76), GammaColor.gammaColor);       
                }

                sb.Draw(redsquare, new Rectangle(450 + voll * 75 + offsetX, 651 - 76 * voll - mapEnd % 76+yoffset, 156, mapEnd % 76), GammaColor.gammaColor);

                sb.Draw(mapleft, new Vector2(100+offsetX, 100+yoffset), GammaColor.gammaColor);
                // The car moves diagonally with the bar tip. It is drawn at full colour beneath
                // `mapright`, then again dimmed on top of it.
                if (whichPic == 3)
                    sb.Draw(redcar, new Vector2(444 + mapEnd+offsetX, 588 - mapEnd), GammaColor.gammaColor);
                if (whichPic == 2)
                    sb.Draw(bluecar, new Vector2(444 + mapEnd+offsetX, 588 - mapEnd), GammaColor.gammaColor);
                if (whichPic == 1)
                    sb.Draw(yellowcar, new Vector2(444 + mapEnd + offsetX, 588 - mapEnd), GammaColor.gammaColor);

                sb.Draw(mapright, new Vector2(562+offsetX, 100+yoffset), GammaColor.gammaColor);
                if (whichPic == 3)
                    sb.Draw(redcar, new Vector2(444 + mapEnd+offsetX, 588 - mapEnd), new Color(120,120,120,120));
                if (whichPic == 2)
                    sb.Draw(bluecar, new Vector2(444 + mapEnd+offsetX, 588 - mapEnd), new Color(120, 120, 120, 120));
                if (whichPic == 1)
                    sb.Draw(yellowcar, new Vector2(444 + mapEnd + offsetX, 588 - mapEnd), new Color(120, 120, 120, 120));

            }

            if (state >= 1)
            {
                int yoffset = 10;

                // `b` counts down from 100, so the header starts 2500 pixels left and settles
                // after 100 frames.
                int b=100-highincount;
                if (b < 0)
                    b = 0;

                {
                    int a = highincount;
                    if (a > 255)
                        a = 255;
                    sb.Draw(backtomenu, new Vector2(990, 75), new Color(a,a,a,a));
                }


                sb.Draw(highhead, new Vector2(100-(b*b)/4,51+yoffset), GammaColor.gammaColor);
                sb.Draw(threestar, new Vector2(100 - (b * b) / 4+489, 95), GammaColor.gammaColor);
                
                
                for(int i=0;i<starCount;i++)
                    sb.Draw(star, new Vector2(100 - (b * b) / 4 +489+1+40*i, 96), GammaColor.gammaColor);

                // Each row starts 10 frames later than the one above: row i has d = 110 + 10i at
                // first and settles when `highincount` reaches that value.
                for (int i = 0; i < 10; i++)
                {
                    int d = 100 + (i + 1) * 10 - highincount;
                    if (d < 0)
                        d = 0;
                    sb.Draw(entryback, new Vector2(100 - (d * d) / 4, 130 + i * 50+yoffset), GammaColor.gammaColor);


                    // Every text is drawn twice, first in black 2 pixels down-right as a shadow,
                    // then in colour.
                    sb.DrawString(highfont2, (i+1).ToString(), new Vector2(100+18 - (d * d) / 4+2, 130 + i * 50+yoffset+2+4), Color.Black);
                    sb.DrawString(highfont2, (i + 1).ToString(), new Vector2(100 + 18 - (d * d) / 4, 130 + i * 50 + yoffset+4), GammaColor.gammaColor);


                    sb.DrawString(highFont, highData.PlayerName[i], new Vector2(180 - (d*d)/4 + 2, 130 + i * 50 + yoffset + 2+4), Color.Black);
                    // Scores are right-aligned at x = 700 by subtracting the measured string
                    // width.
                    sb.DrawString(highfont2, highData.Score[i].ToString(), new Vector2(700 - (d * d) / 4 - highfont2.MeasureString(highData.Score[i].ToString()).X + 2, 130 + i * 50 + yoffset + 2+4), Color.Black);


                    if (sortinplace == i)
                        sb.DrawString(highFont, highData.PlayerName[i], new Vector2(180 - (d * d) / 4, 130 + i * 50 + yoffset+4), new Color(250, 250, 0));
                    else
                        sb.DrawString(highFont, highData.PlayerName[i], new Vector2(180 - (d * d) / 4, 130 + i * 50+yoffset+4), GammaColor.gammaColor);
               
    
                    sb.DrawString(highfont2, highData.Score[i].ToString(), new Vector2(700 - (d*d)/4-highfont2.MeasureString(highData.Score[i].ToString()).X, 130 + i * 50+yoffset+4), GammaColor.gammaColor);

                }

            }
            if (state == 4)
            {
                Blending.fadeOut(sb, counter/100f);
            }
        }
        /// <summary>
        /// The state blocks are tested in sequence within one call, so a change of state also runs
        /// the next block in the same frame. For example, leaving -2 already advances `allcount` to
        /// 1.
        /// </summary>
        public static void updateScreen(bool buttonPush)
        {
            // Turns controller vibration off every frame.
            GamePad.SetVibration(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), 0f, 0f);

            wCount++;

            if (state == -2)
            {
                if (picFader < 60)
                    picFader++;
                if (picFader == 60)
                {
                    // A press only counts once the fade-in has finished.
                    if (buttonPush)
                        picFader = 61;
                    
                }
                if (picFader > 60 && picFader < 120)
                    picFader++;
                if (picFader == 120)
                    state=0;
            }

            if (state == 0)
            {
                allcount++;

                // An equality test, reached because `allcount` rises by exactly one from 0.
                if (allcount == (526 * mDone) / 56000 + 450)
                    state=1;

            }
            if (state == 1)
            {
                if (buttonPush)
                {
                    state = 4;
                    counter = 0;
                }
               
                highincount++;
                
            }
            if (state == 4)
            {
                counter++;
                // Music volume falls linearly to zero over 90 frames, scaled by the global music
                // volume.
                if (counter < 90)
                    Microsoft.Xna.Framework.Media.MediaPlayer.Volume = (1f - counter / 90f)*Global.musicVol;
            }



        }

        /// <summary>
        /// Parallel arrays of names and scores indexed by rank, plus the three "y"/"n" flags.
        /// `highData` is a static field, so element writes go straight into its arrays.
        /// </summary>
        public struct HighScoreData
        {
            public string[] PlayerName;
            public int[] Score;
            public int Count;
            public string playthrough1;
            public string playthrough2;
            public string playthrough3;

            public HighScoreData(int count)
            {
                PlayerName = new string[count];
                Score = new int[count];
                Count = count;
                playthrough1 = "n";
                playthrough2 = "n";
                playthrough3 = "n";
            }
        }
    }

    
}
