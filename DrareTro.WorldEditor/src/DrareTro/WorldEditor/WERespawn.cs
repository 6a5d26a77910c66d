/*
 * Holds the respawn point: a position array under "p" and one rotation value under "r".
 */
using Newtonsoft.Json;
namespace DrareTro.WorldEditor
{
    public class WERespawn
    {
        [JsonProperty("p")]
        public double[] Position { get; set; }

        [JsonProperty("r")]
        public double Rotation { get; set; }
    }
}
