using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using VirtualPad;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsPhoneGame2.Tests
{
    /// <summary>
    /// Starts the real Game1 as Program does, with a test script as one more component: each
    /// frame, after the game's own Update, the script goes on. It yields a number of frames to wait,
    /// or a condition to wait for. Frames run back to back, drawn only where a script asks.
    /// </summary>
    class GameRun : GameComponent
    {
        IEnumerator<object> script;
        int wait;
        Func<bool> until;
        Stopwatch untilClock;
        Exception failure;
        readonly List<(string control, int frame)> releases = new List<(string, int)>();

        public int Frame;
        /// <summary>Frames are drawn only while this is set.</summary>
        public bool Draw;
        public Game1 Game1;
        public string SaveRoot;

        GameRun(Game1 game, string saveRoot) : base(game)
        {
            Game1 = game;
            SaveRoot = saveRoot;
        }

        /// <summary>
        /// Runs a script, a static method of a test class, in a new Game1 in a process of its own
        /// (MonoGame runs one game a process), whose save device is the folder saveRoot.
        /// </summary>
        public static void Play(Func<GameRun, IEnumerable<object>> script, string saveRoot = null)
        {
            bool ownFolder = saveRoot == null;
            ProcessStartInfo start = new ProcessStartInfo(Environment.ProcessPath);
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(typeof(GameRun).Assembly.Location);
            start.ArgumentList.Add(script.Method.DeclaringType.FullName);
            start.ArgumentList.Add(script.Method.Name);
            start.Environment["EASYSTORAGE_ROOT"] = saveRoot ?? NewSaveRoot();
            start.RedirectStandardError = true;
            start.RedirectStandardOutput = true;
            using (Process game = Process.Start(start))
            {
                Task<string> output = game.StandardOutput.ReadToEndAsync();
                string errors = game.StandardError.ReadToEnd();
                Assert.True(game.WaitForExit(600000), "The game did not end.");
                Assert.True(game.ExitCode == 0, errors + output.Result);
            }
            if (ownFolder && Directory.Exists(start.Environment["EASYSTORAGE_ROOT"]))
                Directory.Delete(start.Environment["EASYSTORAGE_ROOT"], true);
        }

        /// <summary>The game's process: runs the script named by the class and method given.</summary>
        public static int Main(string[] args)
        {
            MethodInfo method = Type.GetType(args[0]).GetMethod(args[1], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, new[] { typeof(GameRun) });
            using (Game1 game = new Game1())
            {
                VirtualGamePad.Attach();
                GameRun run = new GameRun(game, Environment.GetEnvironmentVariable("EASYSTORAGE_ROOT"));
                game.IsFixedTimeStep = false;
                game.Components.Add(run);
                run.script = ((IEnumerable<object>)method.Invoke(null, new object[] { run })).GetEnumerator();
                game.Run();
                if (run.failure != null)
                {
                    Console.Error.WriteLine(run.failure);
                    return 1;
                }
            }
            return 0;
        }

        public static string NewSaveRoot()
        {
            return Path.Combine(Path.GetTempPath(), "odc-tests", Guid.NewGuid().ToString("N"));
        }

        public override void Update(GameTime gameTime)
        {
            Frame++;
            if (!Draw)
                Game.SuppressDraw();
            foreach (var r in releases.FindAll(r => r.frame == Frame))
            {
                VirtualGamePad.Set(r.control, 0);
                releases.Remove(r);
            }
            try
            {
                if (until != null)
                {
                    if (!until())
                    {
                        if (untilClock.Elapsed > TimeSpan.FromMinutes(2))
                            throw new TimeoutException("The game never reached the state the test waits for: " + State());
                        return;
                    }
                    until = null;
                }
                if (wait > 0 && --wait > 0)
                    return;
                if (!script.MoveNext())
                {
                    Game.Exit();
                    return;
                }
                if (script.Current is int frames)
                    wait = frames;
                else
                {
                    until = (Func<bool>)script.Current;
                    untilClock = Stopwatch.StartNew();
                }
            }
            catch (Exception e)
            {
                failure = e;
                Game.Exit();
            }
        }

        /// <summary>Holds a pad control for two frames; the script waits four.</summary>
        public int Press(string control)
        {
            VirtualGamePad.Set(control, 1);
            releases.Add((control, Frame + 3));
            return 4;
        }

        delegate int SdlPushEvent(byte[] sdlEvent);

        /// <summary>Presses the space bar: SDL's key event, which MonoGame reads on the next frame.</summary>
        public static void PressSpace()
        {
            // An SDL_Event of type SDL_KEYDOWN, pressed, with the space bar's scancode (44) and key (32).
            byte[] keyDown = new byte[56];
            BitConverter.TryWriteBytes(keyDown.AsSpan(0), 0x300);
            keyDown[12] = 1;
            BitConverter.TryWriteBytes(keyDown.AsSpan(16), 44);
            BitConverter.TryWriteBytes(keyDown.AsSpan(20), 32);
            Assert.Equal(1, Marshal.GetDelegateForFunctionPointer<SdlPushEvent>(VirtualGamePad.Export("SDL_PushEvent"))(keyDown));
        }

        string State()
        {
            string state = "frame " + Frame + ", gameState " + Get<int>("gameState");
            if (Get<int>("gameState") == 1)
                state += ", position " + Race<float>("MyPosition") + ", speed " + Race<float>("MySpeed") + ", time " + Race<int>("playTime") + ", x " + Race<float>("MyXpos");
            return state;
        }

        public Strecke Strecke
        {
            get { return Get<Strecke>("strecke"); }
        }

        /// <summary>A field of the race.</summary>
        public T Race<T>(string name)
        {
            return Get<T>(Strecke, name);
        }

        /// <summary>A field of Game1.</summary>
        public T Get<T>(string name)
        {
            return Get<T>(Game1, name);
        }

        public static T Get<T>(object owner, string name)
        {
            return (T)Field(owner, name).GetValue(owner);
        }

        public static void Set(object owner, string name, object value)
        {
            Field(owner, name).SetValue(owner, value);
        }

        static FieldInfo Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        }
    }
}
