// Stand-in for the Unity engine (UnityEngine): Material and RenderTexture keep the values the game sets; nothing is drawn.
// Resources.Load gives a Material for a ".mat" file and a RenderTexture for a ".renderTexture" file (blank placeholders).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // Replaced, never changed in place, so that a copy made by Instantiate keeps its own values.
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();

        internal Material() { }
        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value) { m_Floats = new Dictionary<string, float>(m_Floats) { [name] = value }; }
        public void SetVector(string name, Vector4 value) { m_Vectors = new Dictionary<string, Vector4>(m_Vectors) { [name] = value }; }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
    }
}
