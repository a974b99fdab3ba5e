// Stand-in for the Unity engine (UnityEngine): renderers keep their materials, sorting and lightmap values; nothing is
// drawn. As in Unity, reading material(s) gives the renderer its own copies of the shared materials first.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);
        Material[] m_Materials;
        [EngineState] bool m_Instanced;

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { m_Materials = new[] { value }; m_Instanced = true; }
        }
        public Material[] materials
        {
            get
            {
                if (m_Materials == null || m_Materials.Length == 0) m_Materials = new[] { new Material { name = "Default-Material" } };
                if (!m_Instanced)
                {
                    m_Instanced = true;
                    for (int i = 0; i < m_Materials.Length; i++)
                        if (m_Materials[i] != null) { m_Materials[i] = Object.Instantiate(m_Materials[i]); m_Materials[i].name = m_Materials[i].name.Replace("(Clone)", " (Instance)"); }
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); m_Instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// Fixed at two positions: this stub has no positionCount to resize the line, unlike
        /// Unity's LineRenderer, so any index but 0 or 1 only logs an error.
        /// </summary>
        Vector3[] m_Positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
