/*
 * Loads a fixed set of songs once and drives the single XNA MediaPlayer through static state.
 * Callers start a track for a screen (menu, high score, demo, game or movie), and
 * updateMusicManager, called repeatedly, runs both the in-game shuffle rotation and the fade-outs.
 * Each track has a 0–100 volume field; setting it to 99 starts a fade, because the update lowers
 * any field in 1..99 by one per call and stops the player when it reaches 0. The player volume is
 * always that field divided by 100, times Global.musicVol. The play methods use the songs loaded
 * in initMusicManager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace WindowsPhoneGame2
{
    class MusicManager
    {
       
        /// <summary>
        /// Volume fields read as 100 for full and not fading, 1..99 for fading, and 0 for idle; the
        /// update ignores both 100 and 0.
        /// </summary>
        public static Song miamiMusic;
        public static int miamiMusicVolume;

        public static Song pirMusic;
        public static int pirMusicVolume;
        public static Song electricMusic;
        public static int electricMusicVolume;
        public static Song brazilMusic;
        public static int brazilMusicVolume;

        public static Song fallingMusic;
        public static int fallingMusicVolume;

    

        public static Song movieTheme;

        /// <summary>
        /// -1 selects the shuffle rotation; 0, 1 and 2 pick one looping track (pir, brazil,
        /// electric).
        /// </summary>
        public static int whichMusic;

        /// <summary>
        /// Names the track currently playing in shuffle mode: 0 pir, 1 brazil, 2 electric.
        /// </summary>
        public static int shufflePlay;

        /// <summary>
        /// Set by endGameMusic so that its Stop is not taken as a track finishing and followed by
        /// the next shuffle track.
        /// </summary>
        public static bool musicEnded;

        /// <summary>
        /// Player state recorded at the end of the previous shuffle-mode update; a change from
        /// Playing to Stopped marks a natural track end.
        /// </summary>
        public static MediaState previousMediaState;
      


      

        /// <summary>
        /// Code of the game track just started (1 pir, 2 brazil, 3 electric). It is 0 when nothing
        /// started, and each update clears it first.
        /// </summary>
        public static int musicChange;

        public static void initMusicManager(Microsoft.Xna.Framework.Game game)
        {
            
            movieTheme = game.Content.Load<Song>("music/danosongs.com-sunspark");
            miamiMusic = game.Content.Load<Song>("music/Miami_beach-full_length_track");
            pirMusic = game.Content.Load<Song>("music/We_Are_Loud-");
            electricMusic = game.Content.Load<Song>("music/Electric_dreams-full_length_track");
            brazilMusic = game.Content.Load<Song>("music/Brazil-full_length_track");

            fallingMusic = game.Content.Load<Song>("music/Falling-full_length_track");

            // Only the menu volume starts at 100; the other fields stay 0, so no fade runs for
            // them until a play method sets them.
            miamiMusicVolume = 100;

            musicChange = 0;

        }

        public static void updateMusicManager()
        {
            musicChange = 0;


            if (whichMusic == -1 && musicEnded == false)
            {
                if (shufflePlay == 0)
                {
                    if (MediaPlayer.State == MediaState.Stopped)
                    {
                        // A Stopped player that was Playing on the previous call means the track
                        // ran out, so brazil follows pir.
                        if (previousMediaState == MediaState.Playing)
                        {
                            shufflePlay = 1;
                            MediaPlayer.Play(brazilMusic);
                            musicChange = 2;
                            MediaPlayer.IsRepeating = false;
                            brazilMusicVolume = 100;
                            MediaPlayer.Volume = (brazilMusicVolume / 100f) * Global.musicVol;
                            // Marking the state Stopped keeps the next block, which now matches
                            // shufflePlay 1, from advancing again in this same call.
                            previousMediaState = MediaState.Stopped;
                        }
                    }

                }

                if (shufflePlay == 1)
                {
                    if (MediaPlayer.State == MediaState.Stopped)
                    {
                        if (previousMediaState == MediaState.Playing)
                        {
                            shufflePlay = 2;
                            MediaPlayer.Play(electricMusic);
                            musicChange = 3;
                            MediaPlayer.IsRepeating = false;
                            electricMusicVolume = 100;
                            MediaPlayer.Volume = (electricMusicVolume / 100f) * Global.musicVol;
                            previousMediaState = MediaState.Stopped;
                        }
                    }

                }


                if (shufflePlay == 2)
                {
                    if (MediaPlayer.State == MediaState.Stopped)
                    {
                        if (previousMediaState == MediaState.Playing)
                        {
                            shufflePlay = 0;
                            MediaPlayer.Play(pirMusic);
                            musicChange = 1;
                            MediaPlayer.IsRepeating = false;
                            pirMusicVolume = 100;
                            MediaPlayer.Volume = (pirMusicVolume / 100f) * Global.musicVol;
                            previousMediaState = MediaState.Stopped;
                        }
                    }

                }


                // Overwrites the Stopped markers above with the real state, which the next call
                // compares against.
                previousMediaState = MediaPlayer.State;
            }

            // Fade example: endMenuMusic sets 99, so the next call sets 98 and the volume becomes
            // 0.98 × musicVol. After 99 calls it reaches 0 and the player stops.
            if (miamiMusicVolume < 100)
            {
                if (miamiMusicVolume > 0)
                {
                    miamiMusicVolume--;
                    MediaPlayer.Volume = (miamiMusicVolume / 100f) * Global.musicVol;

                    if (miamiMusicVolume == 0)
                    {
                        MediaPlayer.Stop();
                    }
                }
            }

            if (pirMusicVolume < 100)
            {
                if (pirMusicVolume > 0)
                {
                    pirMusicVolume--;
                    if (whichMusic > -1)
                    {
                        MediaPlayer.Volume = (pirMusicVolume / 100f) * Global.musicVol;
                    }
                    else
                    {
                        MediaPlayer.Volume = (pirMusicVolume / 100f) * Global.musicVol;
                    }

                    if (pirMusicVolume == 0)
                    {
                        if (whichMusic > -1)
                        {
                            MediaPlayer.Stop();
                        }
                        else
                        {
                            MediaPlayer.Stop();
                        }
                    }
                }
            }

            if (electricMusicVolume < 100)
            {
                if (electricMusicVolume > 0)
                {
                    electricMusicVolume--;
                    if (whichMusic > -1)
                    {
                        MediaPlayer.Volume = (electricMusicVolume / 100f) * Global.musicVol;
                    }
                    else
                    {
                        MediaPlayer.Volume = (electricMusicVolume / 100f) * Global.musicVol;
                    }

                    if (electricMusicVolume == 0)
                    {
                        if (whichMusic > -1)
                        {
                            MediaPlayer.Stop();
                        }
                        else
                        {
                            MediaPlayer.Stop();
                        }
                    }
                }
            }


            if (brazilMusicVolume < 100)
            {
                if (brazilMusicVolume > 0)
                {
                    brazilMusicVolume--;
                    if (whichMusic > -1)
                    {
                        MediaPlayer.Volume = (brazilMusicVolume / 100f) * Global.musicVol;
                    }
                    else
                    {
                        MediaPlayer.Volume = (brazilMusicVolume / 100f) * Global.musicVol;
                    }

                    if (brazilMusicVolume == 0)
                    {
                        if (whichMusic > -1)
                        {
                            MediaPlayer.Stop();
                        }
                        else
                        {
                            MediaPlayer.Stop();
                        }
                    }
                }
            }




            // This write comes last, so if another fade also runs in the same call, this volume is
            // the one left on the player.
            if (fallingMusicVolume < 100)
            {
                if (fallingMusicVolume > 0)
                {
                    fallingMusicVolume--;
                    MediaPlayer.Volume = (fallingMusicVolume / 100f) * Global.musicVol;

                    if (fallingMusicVolume == 0)
                    {
                        MediaPlayer.Stop();
                    }
                }
            }

        }

        /// <summary>
        /// Setting the volume back to 100 also cancels a menu fade that is still running.
        /// </summary>
        public static void playMenuMusic()
        {
            MediaPlayer.Play(miamiMusic);
            MediaPlayer.IsRepeating = true;
            miamiMusicVolume = 100;
            MediaPlayer.Volume = (miamiMusicVolume / 100f) * Global.musicVol;


        }

        /// <summary>
        /// Starts a gradual fade instead of stopping at once; the stop happens about 99 update
        /// calls later.
        /// </summary>
        public static void endMenuMusic()
        {
            miamiMusicVolume = 99;
        }

      
        /// <summary>
        /// Loops the high-score track at full volume; resetting the field to 100 cancels an earlier
        /// fade of it.
        /// </summary>
        public static void playHighscoreMusic()
        {
            MediaPlayer.Play(fallingMusic);
            MediaPlayer.IsRepeating = true;
            fallingMusicVolume = 100;
            MediaPlayer.Volume = (fallingMusicVolume / 100f) * Global.musicVol;
        }

        /// <summary>
        /// Fades the high-score track out over about 99 updates, like endMenuMusic.
        /// </summary>
        public static void endHighscoreMusic()
        {
            fallingMusicVolume = 99;
        }

        /// <summary>
        /// Demo plays use the raw musicVol, leave the volume fields and IsRepeating unchanged, and
        /// so get no fade.
        /// </summary>
        public static void playDemoPIR()
        {
            MediaPlayer.Play(pirMusic);
            MediaPlayer.Volume = Global.musicVol;
        }

        public static void playDemoBRAZIL()
        {
            MediaPlayer.Play(brazilMusic);
            MediaPlayer.Volume = Global.musicVol;
        }

        public static void playDemoELECTRIC()
        {
            MediaPlayer.Play(electricMusic);
            MediaPlayer.Volume = Global.musicVol;
        }

        /// <summary>
        /// which is -1 for shuffle, 0 pir, 1 brazil, 2 electric. Any other value only records
        /// whichMusic and clears musicEnded, and starts nothing.
        /// </summary>
        public static void startGameMusic(int which)
        {
            whichMusic = which;
            musicEnded = false;

            if (which == -1)
            {

                shufflePlay = 0;
                // Starting from Stopped means the next update cannot see the new track as already
                // finished; the rotation advances only after a call has recorded Playing.
                previousMediaState = MediaState.Stopped;
                // Repeating must be off so the track ends and the player reaches Stopped, which is
                // the signal the update waits for.
                MediaPlayer.IsRepeating = false;
                MediaPlayer.Play(pirMusic);
                musicChange = 1;
                pirMusicVolume = 100;
                MediaPlayer.Volume = (pirMusicVolume / 100f) * Global.musicVol;


            }
            if (which == 0)
            {
                MediaPlayer.Play(pirMusic);
                musicChange = 1;
                MediaPlayer.IsRepeating = true;
                pirMusicVolume = 100;
                MediaPlayer.Volume = (pirMusicVolume / 100f) * Global.musicVol;

            }

            if (which == 2)
            {
                MediaPlayer.Play(electricMusic);
                musicChange = 3;
                MediaPlayer.IsRepeating = true;
                electricMusicVolume = 100;
                MediaPlayer.Volume = (electricMusicVolume / 100f) * Global.musicVol;



            }

            if (which == 1)
            {
                MediaPlayer.Play(brazilMusic);
                musicChange = 2;
                MediaPlayer.IsRepeating = true;
                brazilMusicVolume = 100;
                MediaPlayer.Volume = (brazilMusicVolume / 100f) * Global.musicVol;



            }



        }

        /// <summary>
        /// musicEnded disables the shuffle check in the update, so stopping here does not start the
        /// next track.
        /// </summary>
        public static void endGameMusic()
        {
            MediaPlayer.Stop();
            musicEnded = true;
        }

        /// <summary>
        /// Plays at 45% of musicVol. No volume field is set, so the update never fades this track.
        /// </summary>
        public static void playMovieTheme()
        {
            MediaPlayer.Play(movieTheme);
            MediaPlayer.Volume = Global.musicVol*0.45f;
        }




    }
}
