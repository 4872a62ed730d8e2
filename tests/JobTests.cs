using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyStorage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static WindowsPhoneGame2.Tests.Scripts;

namespace WindowsPhoneGame2.Tests
{
    /// <summary>One test for each job of the player, through the game as Program starts it.</summary>
    public class JobTests
    {
        [Fact]
        public void TitleStartAsksForTheSaveDevice() { GameRun.Play(TitleStartAsksForTheSaveDeviceScript); GameRun.Play(SpaceOnTheTitleAsksForOneSaveDeviceScript); }
        static IEnumerable<object> TitleStartAsksForTheSaveDeviceScript(GameRun run)
        {
            run.Draw = true;
            yield return 130;
            Assert.Equal(-1, run.Get<int>("gameState"));
            Assert.Null(Highscorescreen.saveDevice);
            yield return run.Press("START");
            Assert.Equal(-5, run.Get<int>("gameState"));
            yield return When(() => Highscorescreen.saveDevice.IsReady);
            Assert.True(Directory.Exists(run.SaveRoot));
            yield return When(() => run.Get<int>("gameState") == 0);
        }
        static IEnumerable<object> SpaceOnTheTitleAsksForOneSaveDeviceScript(GameRun run)
        {
            yield return 5;
            GameRun.PressSpace();
            yield return 2;
            Assert.Equal(-5, run.Get<int>("gameState"));
            Assert.Single(run.Game1.Components.OfType<SharedSaveDevice>());
        }

        [Fact]
        public void IntroLeadsToTheMainMenuWithSixEntriesInTrial() { GameRun.Play(IntroLeadsToTheMainMenuWithSixEntriesInTrialScript); }
        static IEnumerable<object> IntroLeadsToTheMainMenuWithSixEntriesInTrialScript(GameRun run)
        {
            run.Draw = true;
            yield return 5;
            yield return run.Press("START");
            yield return When(() => run.Get<int>("gameState") == 0);
            Assert.Equal(-1, run.Get<int>("menuState"));
            yield return When(() => run.Get<int>("menuState") == 0);
            Assert.Same(MusicManager.miamiMusic, MediaPlayer.Queue.ActiveSong);
            Assert.True(MediaPlayer.IsRepeating);
            yield return When(() => run.Get<int>("menuIntro") > 300);
            for (int i = 0; i < 7; i++)
                yield return run.Press("DOWN");
            Assert.Equal(5, run.Get<int>("mainMenuSelection"));
            yield return run.Press("UP");
            Assert.Equal(4, run.Get<int>("mainMenuSelection"));
        }

        [Fact]
        public void HowToPlayAndCreditsSlideInAndBack() { GameRun.Play(HowToPlayAndCreditsSlideInAndBackScript); }
        static IEnumerable<object> HowToPlayAndCreditsSlideInAndBackScript(GameRun run)
        {
            foreach (object step in ToMainMenu(run))
                yield return step;
            run.Draw = true;
            yield return run.Press("DOWN");
            yield return run.Press("DOWN");
            yield return run.Press("A");
            yield return When(() => run.Get<int>("menuX") == -1000);
            yield return run.Press("A");
            yield return When(() => run.Get<int>("menuX") == 0);
            yield return run.Press("DOWN");
            yield return run.Press("A");
            yield return When(() => run.Get<int>("menuX") == 1000);
            yield return run.Press("A");
            yield return When(() => run.Get<int>("menuX") == 0);
        }

        [Fact]
        public void HighscoresFromTheMenuComeFromTheSaveDevice()
        {
            string root = GameRun.NewSaveRoot();
            Directory.CreateDirectory(Path.Combine(root, "ODC_Save"));
            List<string> lines = new List<string> { "4321", "Ann" };
            for (int i = 1; i < 10; i++)
                lines.AddRange(new[] { "0", "---" });
            lines.AddRange(new[] { "y", "n", "n" });
            File.WriteAllLines(Path.Combine(root, "ODC_Save", "ODC_Highscores"), lines);
            GameRun.Play(HighscoresFromTheMenuComeFromTheSaveDeviceScript, root);
        }
        static IEnumerable<object> HighscoresFromTheMenuComeFromTheSaveDeviceScript(GameRun run)
        {
            foreach (object step in ToMainMenu(run))
                yield return step;
            run.Draw = true;
            yield return run.Press("DOWN");
            yield return run.Press("A");
            yield return When(() => run.Get<int>("gameState") == 2);
            Assert.Equal(1, Highscorescreen.state);
            Assert.Equal(4321, Highscorescreen.highData.Score[0]);
            Assert.Equal("Ann", Highscorescreen.highData.PlayerName[0]);
            Assert.Equal(1, Highscorescreen.starCount);
            yield return 100;
            yield return run.Press("A");
            yield return When(() => run.Get<int>("gameState") == 0);
            Assert.Same(MusicManager.miamiMusic, MediaPlayer.Queue.ActiveSong);
        }

        [Fact]
        public void SelectionTakesOnlyTheFirstDriverInTrialAndStartsTheRace() { GameRun.Play(SelectionTakesOnlyTheFirstDriverInTrialAndStartsTheRaceScript); }
        static IEnumerable<object> SelectionTakesOnlyTheFirstDriverInTrialAndStartsTheRaceScript(GameRun run)
        {
            foreach (object step in ToMainMenu(run))
                yield return step;
            run.Draw = true;
            yield return run.Press("A");
            yield return When(() => run.Get<int>("selMenuCount") == 60);
            yield return run.Press("RIGHT");
            yield return run.Press("A");
            Assert.Equal(60, run.Get<int>("selMenuCount"));
            yield return run.Press("B");
            yield return When(() => run.Get<int>("backTime") == 0);
            Assert.Equal(0, run.Get<int>("menuState"));
            foreach (object step in ToRace(run, 0, 1, 1))
                yield return step;
            Assert.Equal(2, run.Race<int>("carTyp"));
            Assert.False(run.Race<bool>("manualAutomatic"));
            Assert.False(run.Race<bool>("showmirror"));
        }

        [Fact]
        public void RaceStartPlaysTheChosenMusicAndCountsDown() { GameRun.Play(RaceStartPlaysTheChosenMusicAndCountsDownScript); }
        static IEnumerable<object> RaceStartPlaysTheChosenMusicAndCountsDownScript(GameRun run)
        {
            foreach (object step in ToRace(run))
                yield return step;
            run.Draw = true;
            yield return When(() => run.Strecke.startWait == 0);
            yield return run.Press("DOWN");
            Assert.Same(MusicManager.pirMusic, MediaPlayer.Queue.ActiveSong);
            yield return run.Press("DOWN");
            Assert.Same(MusicManager.brazilMusic, MediaPlayer.Queue.ActiveSong);
            yield return run.Press("START");
            int[] light = run.Race<Strecke.TSideDesc[]>("sideDescs")[11].e2;
            Assert.Equal(24, light[15]);
            yield return When(() => run.Strecke.startWait == 150);
            Assert.Equal(28, light[15]);
            yield return When(() => run.Strecke.startWait == 200);
            Assert.Equal(29, light[15]);
            yield return When(() => run.Strecke.startWait == 227);
            Assert.Equal(30, light[15]);
            Assert.Same(MusicManager.brazilMusic, MediaPlayer.Queue.ActiveSong);
            Assert.True(MediaPlayer.IsRepeating);
        }

        [Fact]
        public void DrivingAcceleratesSteersAndBrakes() { GameRun.Play(DrivingAcceleratesSteersAndBrakesScript); }
        static IEnumerable<object> DrivingAcceleratesSteersAndBrakesScript(GameRun run)
        {
            foreach (object step in ToRunningRace(run))
                yield return step;
            run.Draw = true;
            VirtualPad.VirtualGamePad.Set("RT", 1);
            yield return 200;
            Assert.True(run.Race<float>("MySpeed") > 1f);
            Assert.InRange(run.Race<int>("realScore"), (int)run.Race<float>("MyPosition") - 96, (int)run.Race<float>("MyPosition") - 93);
            float xpos = run.Race<float>("MyXpos");
            VirtualPad.VirtualGamePad.Set("LX", -1);
            yield return 20;
            Assert.True(run.Race<float>("MyXpos") > xpos + 0.2f);
            VirtualPad.VirtualGamePad.Set("LX", 0);
            VirtualPad.VirtualGamePad.Set("RT", 0);
            VirtualPad.VirtualGamePad.Set("LT", 1);
            float speed = run.Race<float>("MySpeed");
            yield return 30;
            Assert.True(run.Race<float>("MySpeed") < speed - 0.5f);
            VirtualPad.VirtualGamePad.Set("LT", 0);
            VirtualPad.VirtualGamePad.Set("RT", 1);
            yield return When(() => run.Race<bool>("gear"));
            yield return When(() => run.Race<int>("ocarcount") > 0);
            Hintergrund landscape = run.Race<Hintergrund>("hintergrund");
            Assert.Equal(0, GameRun.Get<int>(landscape, "fadeCounter"));
            GameRun.Set(run.Strecke, "MyPosition", 7900f);
            yield return When(() => GameRun.Get<int>(landscape, "fadeCounter") == 50);
        }

        [Fact]
        public void CheckpointsGiveTimeAndBonus() { GameRun.Play(CheckpointsGiveTimeAndBonusScript); }
        static IEnumerable<object> CheckpointsGiveTimeAndBonusScript(GameRun run)
        {
            foreach (object step in ToRunningRace(run))
                yield return step;
            run.Draw = true;
            VirtualPad.VirtualGamePad.Set("RT", 1);
            yield return 100;
            GameRun.Set(run.Strecke, "MyPosition", 8000f);
            yield return When(() => run.Race<int>("checkpointsdriven") == 1);
            int bonus = run.Race<int>("bonusdisplay");
            Assert.True(bonus > 0);
            Assert.Equal(bonus, run.Race<int>("addScore"));
            Assert.Equal(bonus / 100 + 71, run.Race<int>("playTime"));
            Assert.Equal(119, run.Race<int>("checkpointcounter"));
            GameRun.Set(run.Strecke, "MyPosition", 16100f);
            yield return When(() => run.Race<int>("checkpointsdriven") == 2);
            Assert.Equal(run.Race<int>("bonusdisplay") / 100 + 30, run.Race<int>("playTime"));
            Assert.Equal(bonus + run.Race<int>("bonusdisplay"), run.Race<int>("addScore"));
            Assert.Equal(300, run.Race<int>("sorrycount"));
            yield return 60;
        }

        [Fact]
        public void DriverCommentsShowTheChosenDriversLinesOnlyWhenAsked() { GameRun.Play(DriverCommentsShowTheChosenDriversLinesOnlyWhenAskedScript); }
        static IEnumerable<object> DriverCommentsShowTheChosenDriversLinesOnlyWhenAskedScript(GameRun run)
        {
            foreach (object step in ToRunningRace(run))
                yield return step;
            run.Draw = true;
            Mirrortalk mirror = run.Race<Mirrortalk>("mirrortalk");
            VirtualPad.VirtualGamePad.Set("RT", 1);
            yield return When(() => GameRun.Get<Mirrortalk.TBubble[]>(mirror, "bubbles")[0].status == 1);
            Assert.Equal("Here I go again", GameRun.Get<Mirrortalk.TBubble[]>(mirror, "bubbles")[0].s1);
            VirtualPad.VirtualGamePad.Set("RT", 0);
            yield return run.Press("START");
            yield return run.Press("DOWN");
            yield return run.Press("A");
            yield return When(() => run.Get<int>("gameState") == 0);
            yield return 10;
            foreach (object step in ToRunningRace(run, 0, 0, 1))
                yield return step;
            VirtualPad.VirtualGamePad.Set("RT", 1);
            yield return When(() => run.Race<float>("MyPosition") > 800);
            Assert.Equal(0, GameRun.Get<Mirrortalk.TBubble[]>(mirror, "bubbles")[0].status);
        }

        [Fact]
        public void PauseHoldsTheRaceAndQuitsToTheMenu() { GameRun.Play(PauseHoldsTheRaceAndQuitsToTheMenuScript); }
        static IEnumerable<object> PauseHoldsTheRaceAndQuitsToTheMenuScript(GameRun run)
        {
            foreach (object step in ToRunningRace(run))
                yield return step;
            run.Draw = true;
            VirtualPad.VirtualGamePad.Set("RT", 1);
            yield return 60;
            yield return run.Press("START");
            Assert.True(run.Strecke.pauseMode);
            Assert.Equal(0f, Global.musicVol);
            float position = run.Race<float>("MyPosition");
            yield return 60;
            Assert.Equal(position, run.Race<float>("MyPosition"));
            yield return run.Press("A");
            Assert.False(run.Strecke.pauseMode);
            Assert.Equal(Global.musicVolRecover, Global.musicVol);
            yield return run.Press("START");
            yield return run.Press("DOWN");
            yield return run.Press("A");
            yield return When(() => run.Get<int>("gameState") == 0);
            Assert.Same(MusicManager.miamiMusic, MediaPlayer.Queue.ActiveSong);
        }

        [Fact]
        public void EndOfRaceSavesTheHighscoreForTheNextStart()
        {
            string root = GameRun.NewSaveRoot();
            GameRun.Play(EndOfRaceSavesTheHighscoreForTheNextStartScript, root);
            GameRun.Play(HighscoreOfTheLastRunIsInTheTableScript, root);
        }
        static IEnumerable<object> EndOfRaceSavesTheHighscoreForTheNextStartScript(GameRun run)
        {
            foreach (object step in ToRunningRace(run))
                yield return step;
            VirtualPad.VirtualGamePad.Set("RT", 1);
            yield return 300;
            VirtualPad.VirtualGamePad.Set("RT", 0);
            yield return When(() => run.Race<int>("endCounter") > 200);
            run.Draw = true;
            yield return When(() => run.Get<int>("gameState") == 2);
            int score = run.Race<int>("realScore");
            Assert.Equal(0, Highscorescreen.state);
            Assert.Equal(3, Highscorescreen.whichPic);
            Assert.Equal(0, Highscorescreen.sortinplace);
            Assert.InRange(Highscorescreen.highData.Score[0], score - 1, score);
            yield return When(() => Highscorescreen.state == 1);
            yield return run.Press("A");
            yield return When(() => run.Get<int>("gameState") == 0);
        }
        static IEnumerable<object> HighscoreOfTheLastRunIsInTheTableScript(GameRun run)
        {
            foreach (object step in ToMainMenu(run))
                yield return step;
            yield return run.Press("DOWN");
            yield return run.Press("A");
            yield return When(() => run.Get<int>("gameState") == 2);
            Assert.True(Highscorescreen.highData.Score[0] > 0);
            Assert.Equal("Player", Highscorescreen.highData.PlayerName[0]);
            Assert.Equal(0, Highscorescreen.highData.Score[1]);
        }

        [Fact]
        public void TrialOfferShowsTheSignInHintAndTheFilm() { GameRun.Play(TrialOfferShowsTheSignInHintAndTheFilmScript); }
        static IEnumerable<object> TrialOfferShowsTheSignInHintAndTheFilmScript(GameRun run)
        {
            foreach (object step in ToMainMenu(run))
                yield return step;
            run.Draw = true;
            for (int i = 0; i < 4; i++)
                yield return run.Press("DOWN");
            yield return run.Press("A");
            Assert.True(run.Get<bool>("showSentence"));
            Assert.True(Guide.IsTrialMode);
            Assert.Equal(0, run.Get<int>("menuState"));
            yield return run.Press("DOWN");
            yield return run.Press("A");
            yield return When(() => run.Get<int>("menuState") == 2);
            Assert.Same(MusicManager.movieTheme, MediaPlayer.Queue.ActiveSong);
            yield return 60;
            yield return run.Press("B");
            throw new Exception("B in the film did not end the game.");
        }

        [Fact]
        public void LosingTheSaveDeviceDuringARacePausesIt() { GameRun.Play(LosingTheSaveDeviceDuringARacePausesItScript); }
        static IEnumerable<object> LosingTheSaveDeviceDuringARacePausesItScript(GameRun run)
        {
            foreach (object step in ToRunningRace(run))
                yield return step;
            Directory.Delete(run.SaveRoot, true);
            yield return 3;
            Assert.True(run.Strecke.pauseMode);
            Assert.True(Highscorescreen.saveDevice.IsReady);
        }

        [Fact]
        public void MusicFadesOutOfTheMenuAndShufflesInTheRace() { GameRun.Play(MusicFadesOutOfTheMenuAndShufflesInTheRaceScript); }
        static IEnumerable<object> MusicFadesOutOfTheMenuAndShufflesInTheRaceScript(GameRun run)
        {
            foreach (object step in ToMainMenu(run))
                yield return step;
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            yield return run.Press("A");
            yield return When(() => run.Get<int>("selMenuCount") == 60);
            yield return run.Press("A");
            yield return When(() => run.Get<int>("selMenuCount") == 120);
            yield return run.Press("A");
            yield return When(() => run.Get<int>("selMenuCount") == 180);
            yield return run.Press("A");
            yield return When(() => run.Get<int>("selMenuCount") == 270);
            Assert.InRange(MediaPlayer.Volume, 0.01f, 0.9f * Global.musicVol);
            yield return When(() => run.Get<int>("gameState") == 1);
            foreach (object step in StartRace(run))
                yield return step;
            Assert.Same(MusicManager.pirMusic, MediaPlayer.Queue.ActiveSong);
            yield return run.Press("START");
            yield return When(() => MediaPlayer.Queue.ActiveSong == MusicManager.brazilMusic);
            yield return When(() => MediaPlayer.Queue.ActiveSong == MusicManager.electricMusic);
        }
    }
}
