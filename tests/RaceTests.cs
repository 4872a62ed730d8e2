/*
 * Checks the race rules in the running game: the track's shape, the checkpoint time bonus, gear
 * shifting, crashes and drifting. Each script reaches a race, mostly through ToRunningRace. It
 * then writes fields of the Strecke instance with GameRun.Set, or drives the virtual pad and
 * presses keys. Waits are yielded as step counts or as When conditions, and results are read back
 * with run.Race.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using static WindowsPhoneGame2.Tests.Scripts;

namespace WindowsPhoneGame2.Tests
{
    /// <summary>The rules of the race that the jobs rest on, in the running game.</summary>
    public class RaceTests
    {
        [Fact]
        public void TrackRunsOnWithoutJumpsInTheOrderOfTheLandscapes() { GameRun.Play(TrackRunsOnWithoutJumpsInTheOrderOfTheLandscapesScript); }
        static IEnumerable<object> TrackRunsOnWithoutJumpsInTheOrderOfTheLandscapesScript(GameRun run)
        {
            yield return 2;
            Strecke race = run.Strecke;
            Strecke.TStreetTile[] tiles = run.Race<Strecke.TStreetTile[]>("stripeField");
            // Each t*100 is a tile boundary, up to 62300. The point 0.01 before a boundary must
            // lie within 0.05 of the point on it, summed over x, y and z.
            for (int t = 1; t * 100 < 62300; t++)
            {
                Strecke.TXYZ before = race.getP(t * 100 - 0.01f);
                Strecke.TXYZ at = race.getP(t * 100);
                Assert.True(Math.Abs(before.x - at.x) + Math.Abs(before.y - at.y) + Math.Abs(before.z - at.z) < 0.05f, "jump at tile " + t);
                Strecke.TXYZ back = race.getP(t * 100 - 1);
                Strecke.TXYZ on = race.getP(t * 100 + 1);
                // IEEERemainder folds the heading change into -π..π, so wrapping round is not
                // taken for a kink. For example, headings of 179° and -179° differ by 358° raw but
                // by -2° after folding.
                double turn = Math.Atan2(on.y - at.y, on.x - at.x) - Math.Atan2(at.y - back.y, at.x - back.x);
                Assert.True(Math.Abs(Math.IEEERemainder(turn, 2 * Math.PI)) < 0.01, "kink at tile " + t);
            }
            // Stages are built in the landscapes' order and swapped into drawBack's: maori third,
            // city fourth, hills fifth, canyon sixth.
            Assert.Equal(new[] { 0, 2, 10, 8, 6, 4, 12, 14 }, Array.ConvertAll(new[] { 1, 81, 161, 241, 321, 401, 481, 561 }, t => tiles[t].s[0]));
        }

        [Fact]
        public void FullVersionExtendsTheTimeAtEveryCheckpoint() { GameRun.Play(FullVersionExtendsTheTimeAtEveryCheckpointScript); }
        static IEnumerable<object> FullVersionExtendsTheTimeAtEveryCheckpointScript(GameRun run)
        {
            Guide.SimulateTrialMode = false;
            foreach (object step in ToRunningRace(run))
                yield return step;
            // With one checkpoint already driven, the car starts at 16295 moving 1 per step until
            // checkpointsdriven reaches 2. The full version must then set playTime to bonusdisplay
            // / 100 + 71 and leave sorrycount at 0. For example, a bonusdisplay of 2000 gives a
            // playTime of 91.
            GameRun.Set(run.Strecke, "checkpointsdriven", 1);
            GameRun.Set(run.Strecke, "MyPosition", 16295f);
            GameRun.Set(run.Strecke, "MySpeed", 1f);
            yield return When(() => run.Race<int>("checkpointsdriven") == 2);
            Assert.Equal(run.Race<int>("bonusdisplay") / 100 + 71, run.Race<int>("playTime"));
            Assert.Equal(0, run.Race<int>("sorrycount"));
        }

        /// <summary>
        /// Both scripts run, each through its own Play call.
        /// </summary>
        [Fact]
        public void AutomaticShiftsAtTheShiftPointAndManualWaitsBetweenShifts() { GameRun.Play(AutomaticShiftsAtTheShiftPointAndManualWaitsBetweenShiftsScript); GameRun.Play(ManualGearWaitsBetweenShiftsScript); }
        static IEnumerable<object> AutomaticShiftsAtTheShiftPointAndManualWaitsBetweenShiftsScript(GameRun run)
        {
            foreach (object step in ToRunningRace(run))
                yield return step;
            float shiftPoint = run.Race<float>("confMaxSpeed1") * 0.9f;
            VirtualPad.VirtualGamePad.Set("RT", 1);
            float before = 0;
            // The condition records the speed at every step before gear turns true. Before
            // therefore holds the last speed in the lower gear, which must lie between 0.1 under
            // and 0.05 over the shift point.
            yield return When(() =>
            {
                if (run.Race<bool>("gear"))
                    return true;
                before = run.Race<float>("MySpeed");
                return false;
            });
            Assert.True(before > shiftPoint - 0.1f && before <= shiftPoint + 0.05f);
            VirtualPad.VirtualGamePad.Set("RT", 0);
            // Coasting to 0.3 below the shift point does not shift back, but throttling again does
            // so within two steps.
            yield return When(() => run.Race<float>("MySpeed") < shiftPoint - 0.3f);
            Assert.True(run.Race<bool>("gear"));
            VirtualPad.VirtualGamePad.Set("RT", 1);
            yield return 2;
            Assert.False(run.Race<bool>("gear"));
        }
        static IEnumerable<object> ManualGearWaitsBetweenShiftsScript(GameRun run)
        {
            foreach (object step in ToRunningRace(run, 0, 1))
                yield return step;
            yield return run.Press("A");
            Assert.True(run.Race<bool>("gear"));
            // A second press straight after the first leaves gear as it is. After 30 steps, a
            // press shifts back.
            yield return run.Press("A");
            Assert.True(run.Race<bool>("gear"));
            yield return 30;
            yield return run.Press("A");
            Assert.False(run.Race<bool>("gear"));
        }

        [Fact]
        public void TrafficAndRoadsideObjectsStopTheCar() { GameRun.Play(TrafficAndRoadsideObjectsStopTheCarScript); }
        static IEnumerable<object> TrafficAndRoadsideObjectsStopTheCarScript(GameRun run)
        {
            foreach (object step in ToRunningRace(run))
                yield return step;
            Strecke.Tcar[] cars = run.Race<Strecke.Tcar[]>("cars");
            // Car 0 sits at x 0, y 6 driving at 1 while the player drives at 2. One step brings
            // the crash: the player stops, and car 0 gets addspeed and a crashwait.
            GameRun.Set(run.Strecke, "MySpeed", 2f);
            cars[0].position.y = 6f;
            cars[0].position.x = 0f;
            cars[0].speed = 1f;
            cars[0].maxspeed = 1f;
            yield return 1;
            Assert.Equal(0f, run.Race<float>("MySpeed"));
            Assert.True(cars[0].addspeed > 0f);
            Assert.True(cars[0].crashwait > 0);

            // Palms stand 0.8 beyond the edge of a road 6 wide, at row 0 of their tiles.
            int[] roadside = run.Race<int[]>("stripeDesc");
            // The search starts at tile 100 and takes the first stripeDesc of 2. Following the
            // note above, a MyXpos of -3.8 meets the palm on the left edge.
            int palms = Array.FindIndex(roadside, 100, d => d == 2);
            GameRun.Set(run.Strecke, "MyPosition", palms * 100 + 4f);
            GameRun.Set(run.Strecke, "MySpeed", 1.5f);
            GameRun.Set(run.Strecke, "MyXpos", -3.8f);
            yield return 1;
            // Hitting the palm stops the car and sets lenkWait to 80. Twenty steps later the car
            // has moved back inside -3.5.
            Assert.Equal(0f, run.Race<float>("MySpeed"));
            Assert.Equal(80, run.Race<int>("lenkWait"));
            yield return 20;
            Assert.True(run.Race<float>("MyXpos") > -3.5f);
        }

        [Fact]
        public void SharpBendsAtSpeedMakeTheCarDriftWithSmoke() { GameRun.Play(SharpBendsAtSpeedMakeTheCarDriftWithSmokeScript); }
        static IEnumerable<object> SharpBendsAtSpeedMakeTheCarDriftWithSmokeScript(GameRun run)
        {
            foreach (object step in ToRunningRace(run))
                yield return step;
            // The bend is the first tile with a curveDesc of at least 14. The car starts 30 into
            // it at confMaxSpeed2 in gear true, with full throttle and LX at 1.
            int bend = Array.FindIndex(run.Race<int[]>("curveDesc"), c => c >= 14);
            GameRun.Set(run.Strecke, "MyPosition", bend * 100 + 30f);
            GameRun.Set(run.Strecke, "MySpeed", run.Race<float>("confMaxSpeed2"));
            GameRun.Set(run.Strecke, "gear", true);
            VirtualPad.VirtualGamePad.Set("RT", 1);
            VirtualPad.VirtualGamePad.Set("LX", 1);
            yield return When(() => run.Race<bool>("MyCornerDriftMode"));
            yield return 2;
            // Two steps after drift mode begins, the particle list must hold smoke.
            Assert.NotEmpty(GameRun.Get<List<Particles.TParticles>>(run.Race<Particles>("particles"), "parts"));
        }
    }
}
