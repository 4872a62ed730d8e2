// Stand-in for XNA's Xbox Live sign-in and store services (Microsoft.Xna.Framework.GamerServices),
// which MonoGame does not have. Nobody is signed in, and the store answers "not bought": the game
// runs in trial mode, and only a test's own call to Guide.SimulateTrialMode may change that.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    public static class Guide
    {
        static bool simulateTrialMode = true;

        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        /// <summary>No purchase is ever recorded, so this is true unless a test simulates otherwise.</summary>
        public static bool IsTrialMode
        {
            get { return simulateTrialMode; }
        }

        /// <summary>There is no store to open; nothing is bought.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; }
    }

    public class SignedInGamer
    {
        public string Gamertag { get; }
        public bool IsSignedInToLive { get; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        /// <summary>The gamer signed in on that pad: nobody signs in here, so always null.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }
}
