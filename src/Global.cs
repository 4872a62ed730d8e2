/*
 * Holds static settings shared across the game: save container and high-score file names, sound
 * and music volumes with second copies, and player name.
 */
namespace WindowsPhoneGame2
{
    public class Global
    {
        public Global()
        {
        }

        public static string fileName_highscores = "ODC_Highscores";
        public static string containerName = "ODC_Save";

        public static float soundVol = 0.37600002f;
        public static float musicVol = 0.48000002f;
        /// <summary>
        /// These start equal to soundVol and musicVol but are separate fields.
        /// </summary>
        public static float soundVolRecover = 0.37600002f;
        public static float musicVolRecover = 0.48000002f;
        public static string myName = "Player";
    }
}
