using System;
using System.Collections.Generic;

namespace WindowsPhoneGame2.Tests
{
    /// <summary>The ways through the menus that several tests take, as the player takes them.</summary>
    static class Scripts
    {
        public static Func<bool> When(Func<bool> condition)
        {
            return condition;
        }

        /// <summary>Start on the title, then the fade and the intro, up to the main menu taking input.</summary>
        public static IEnumerable<object> ToMainMenu(GameRun run)
        {
            yield return 5;
            yield return run.Press("START");
            yield return When(() => run.Get<int>("gameState") == 0 && run.Get<int>("menuState") == 0 && run.Get<int>("menuIntro") > 300);
        }

        /// <summary>Entry 0, then driver (steps to the right), transmission (0 automatic) and comments (0 shown).</summary>
        public static IEnumerable<object> ToRace(GameRun run, int driver = 0, int gear = 0, int comments = 0)
        {
            foreach (object step in ToMainMenu(run))
                yield return step;
            yield return run.Press("A");
            foreach (int choice in new[] { driver, gear, comments })
            {
                int stop = run.Get<int>("selMenuCount") < 60 ? 60 : run.Get<int>("selMenuCount") < 120 ? 120 : 180;
                yield return When(() => run.Get<int>("selMenuCount") == stop);
                for (int i = 0; i < choice; i++)
                    yield return run.Press("RIGHT");
                yield return run.Press("A");
            }
            yield return When(() => run.Get<int>("gameState") == 1);
        }

        /// <summary>Through the menus into a race that has started, with the radio's first choice.</summary>
        public static IEnumerable<object> ToRunningRace(GameRun run, int driver = 0, int gear = 0, int comments = 0)
        {
            foreach (object step in ToRace(run, driver, gear, comments))
                yield return step;
            foreach (object step in StartRace(run))
                yield return step;
        }

        /// <summary>On the radio, the music choice (steps down), then Start and the countdown.</summary>
        public static IEnumerable<object> StartRace(GameRun run, int music = 0)
        {
            yield return When(() => run.Strecke.startWait == 0);
            for (int i = 0; i < music; i++)
                yield return run.Press("DOWN");
            yield return run.Press("START");
            yield return When(() => run.Strecke.startWait >= 227);
        }
    }
}
