// Stand-in for the Unity engine (UnityEngine): lightmaps and render settings, kept as values; nothing is lit or drawn.
namespace UnityEngine
{
    public sealed class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Material skybox { get; set; }
    }
}
