/*
 * Runs scripted game sessions that check the main menu's bounds, the music's fade and song
 * rotation, and the mirror's speech bubbles. Each script is an iterator given to GameRun.Play. It
 * yields step counts and key presses, and asserts on game fields between them. The menu and music
 * scripts first reach the main menu through ToMainMenu. The mirror script calls reset, update and
 * endTime on the race's Mirrortalk instance directly.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static WindowsPhoneGame2.Tests.Scripts;

namespace WindowsPhoneGame2.Tests
{
    /// <summary>The main menu's limits, the music's fades and shuffle, the mirror's lines.</summary>
    public class MenuAndMusicTests
    {
        [Fact]
        public void FullVersionMenuHasFiveEntriesAndTheLastQuits() { GameRun.Play(FullVersionMenuHasFiveEntriesAndTheLastQuitsScript); }
        static IEnumerable<object> FullVersionMenuHasFiveEntriesAndTheLastQuitsScript(GameRun run)
        {
            Guide.SimulateTrialMode = false;
            foreach (object step in ToMainMenu(run))
                yield return step;
            // UP at entry 0 keeps the selection at 0, and six DOWN presses from there stop at 4
            // rather than 6, so the selection is held to 0..4, five entries.
            yield return run.Press("UP");
            Assert.Equal(0, run.Get<int>("mainMenuSelection"));
            for (int i = 0; i < 6; i++)
                yield return run.Press("DOWN");
            Assert.Equal(4, run.Get<int>("mainMenuSelection"));
            // Confirming entry 4 must end the game so the script is never resumed; reaching the
            // throw means the game kept running.
            yield return run.Press("A");
            throw new Exception("Entry 4 of the full version did not end the game.");
        }

        [Fact]
        public void MusicFadesOutAndTheShuffleMovesOnOnlyWhileTheRaceMusicPlays() { GameRun.Play(MusicFadesOutAndTheShuffleMovesOnOnlyWhileTheRaceMusicPlaysScript); }
        static IEnumerable<object> MusicFadesOutAndTheShuffleMovesOnOnlyWhileTheRaceMusicPlaysScript(GameRun run)
        {
            foreach (object step in ToMainMenu(run))
                yield return step;
            // After 50 yielded steps the fade stands at 49, and MediaPlayer.Volume follows it as a
            // percentage of Global.musicVol; 49 more steps leave playback stopped.
            MusicManager.endMenuMusic();
            yield return 50;
            Assert.Equal(49, MusicManager.miamiMusicVolume);
            Assert.Equal(0.49f * Global.musicVol, MediaPlayer.Volume, 0.001f);
            yield return 49;
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);

            // The race shuffle starts on pirMusic. Each Stop, given one step to react, moves it
            // on: to brazilMusic with musicChange 2, then to electricMusic, then back to pirMusic,
            // a cycle of three.
            MusicManager.startGameMusic(-1);
            Assert.Same(MusicManager.pirMusic, MediaPlayer.Queue.ActiveSong);
            yield return 2;
            MediaPlayer.Stop();
            yield return 1;
            Assert.Same(MusicManager.brazilMusic, MediaPlayer.Queue.ActiveSong);
            Assert.Equal(2, MusicManager.musicChange);
            yield return 2;
            MediaPlayer.Stop();
            yield return 1;
            Assert.Same(MusicManager.electricMusic, MediaPlayer.Queue.ActiveSong);
            yield return 2;
            MediaPlayer.Stop();
            yield return 1;
            Assert.Same(MusicManager.pirMusic, MediaPlayer.Queue.ActiveSong);
            yield return 2;
            // Two steps after endGameMusic the player is still stopped, so the shuffle no longer
            // replaces a finished song.
            MusicManager.endGameMusic();
            yield return 2;
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
        }

        [Fact]
        public void MirrorPlaysLinesInTrackOrderAndOneWhenTimeRunsOut() { GameRun.Play(MirrorPlaysLinesInTrackOrderAndOneWhenTimeRunsOutScript); }
        static IEnumerable<object> MirrorPlaysLinesInTrackOrderAndOneWhenTimeRunsOutScript(GameRun run)
        {
            yield return 2;
            Mirrortalk mirror = run.Race<Mirrortalk>("mirrortalk");
            Mirrortalk.TBubble[] bubbles = GameRun.Get<Mirrortalk.TBubble[]>(mirror, "bubbles");
            mirror.reset(2);
            Assert.Equal(17000, bubbles[5].position);
            mirror.reset(1);
            mirror.update(1f, 9000f);
            Assert.Equal(1, bubbles[0].status);
            Assert.Equal(0, bubbles[1].status);
            // 850 more updates take bubble 0 to status 2 and move aktBubble to 1. Only the next
            // update shows bubble 1, while bubble 3 stays at 0, so lines come one at a time.
            for (int i = 0; i < 50 + 750 + 50; i++)
                mirror.update(1f, 9000f);
            Assert.Equal(2, bubbles[0].status);
            Assert.Equal(1, GameRun.Get<int>(mirror, "aktBubble"));
            mirror.update(1f, 9000f);
            Assert.Equal(1, bubbles[1].status);
            Assert.Equal(0, bubbles[3].status);

            // endTime rewrites bubble 2 from the last position given to update: 9000 gives one
            // line at position 0, and 15900 gives the checkpoint line.
            mirror.endTime();
            Assert.Equal("Oh my god!", bubbles[2].s1);
            Assert.Equal(0f, bubbles[2].position);
            mirror.update(1f, 15900f);
            mirror.endTime();
            Assert.Equal("No, so close to the next checkpoint!", bubbles[2].s1);
        }
    }
}
