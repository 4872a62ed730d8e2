/*
 * Maps each LogicalGamerIndex to a PlayerIndex through a shared static table, initially One to
 * Four in order. The index cast to int must be 0..3, and SetPlayerIndex changes the mapping for
 * every caller.
 */
#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace WindowsPhoneGame2
{
    public static class LogicalGamer
    {
        public static PlayerIndex GetPlayerIndex(LogicalGamerIndex index)
        {
            return playerIndices[(int)index];
        }

        public static void SetPlayerIndex(LogicalGamerIndex gamerIndex, PlayerIndex playerIndex)
        {
            playerIndices[(int)gamerIndex] = playerIndex;
        }

        static readonly PlayerIndex[] playerIndices =
            new PlayerIndex[]
        {
            PlayerIndex.One,
            PlayerIndex.Two,
            PlayerIndex.Three,
            PlayerIndex.Four,
        };
    }
}
