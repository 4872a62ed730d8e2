// Stand-in for XNA's music visualisation, which MonoGame does not have: MonoGame exposes no samples
// of the playing song, so the frequencies stay at zero and the radio's bars are drawn flat.
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Media
{
    public class VisualizationData
    {
        public ReadOnlyCollection<float> Frequencies { get; } = new ReadOnlyCollection<float>(new float[256]);
    }

    public static class MediaPlayerVisualization
    {
        extension(MediaPlayer)
        {
            public static void GetVisualizationData(VisualizationData visualizationData)
            {
            }
        }
    }
}
