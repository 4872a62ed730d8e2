using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using static WindowsPhoneGame2.Tests.Scripts;

namespace WindowsPhoneGame2.Tests
{
    /// <summary>The end of a finished run, and what the table keeps of it.</summary>
    public class EndTests
    {
        [Fact]
        public void SeventhCheckpointEndsTheRaceWithTheEndingAndSavesTheDriversStar()
        {
            string root = GameRun.NewSaveRoot();
            GameRun.Play(SeventhCheckpointEndsTheRaceWithTheEndingScript, root);
            string[] saved = File.ReadAllLines(Path.Combine(root, "ODC_Save", "ODC_Highscores"));
            Assert.Equal(new[] { "n", "n", "y" }, saved[20..]);
        }
        static IEnumerable<object> SeventhCheckpointEndsTheRaceWithTheEndingScript(GameRun run)
        {
            Guide.SimulateTrialMode = false;
            foreach (object step in ToRunningRace(run))
                yield return step;
            VirtualPad.VirtualGamePad.Set("RT", 1);
            GameRun.Set(run.Strecke, "checkpointsdriven", 6);
            GameRun.Set(run.Strecke, "MyPosition", 56200f);
            GameRun.Set(run.Strecke, "MySpeed", 2f);
            yield return When(() => run.Race<int>("checkpointsdriven") == 7);
            run.Draw = true;
            int time = run.Race<int>("playTime");
            Assert.True(run.Race<bool>("playedThrough"));
            yield return 120;
            Assert.Equal(time, run.Race<int>("playTime"));
            Assert.True(run.Race<float>("MySpeed") < 2f);
            yield return When(() => run.Get<int>("gameState") == 2);
            Assert.Equal(-2, Highscorescreen.state);
            Assert.Equal(3, Highscorescreen.whichPic);
            Assert.Equal("y", Highscorescreen.highData.playthrough3);
            yield return 70;
            yield return run.Press("A");
            yield return When(() => Highscorescreen.state == 0);
        }
    }
}
