// Stand-in for the Unity engine (UnityEngine): assets that Resources.Load gives (text, textures, sprites, sounds).
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
    }

    public class Texture : Object
    {
        internal int m_Width = 1, m_Height = 1;
        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        // Takes the size from a PNG or JPEG header; the pixels are not decoded (nothing is drawn).
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                m_Width = BigEndian(data, 16); m_Height = BigEndian(data, 20);
                return true;
            }
            for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
            {
                if (data[i] != 0xFF) return false;
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xC2) { m_Height = (data[i + 5] << 8) | data[i + 6]; m_Width = (data[i + 7] << 8) | data[i + 8]; return true; }
                i += 2 + ((data[i + 2] << 8) | data[i + 3]);
            }
            return false;
        }
        static int BigEndian(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// The length is fixed at one second here, whereas Unity reports the clip's real duration
        /// in seconds.
        /// </summary>
        public float length { get; internal set; } = 1f;
    }
}
