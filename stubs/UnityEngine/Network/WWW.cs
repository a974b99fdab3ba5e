// Stand-in for the Unity engine (UnityEngine): WWW, the old download API. A real HTTP GET (HttpClient) runs in the
// background; a coroutine can yield the WWW until it is done.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_Client = new HttpClient();
        volatile bool m_Done;
        string m_Error;
        byte[] m_Bytes = new byte[0];

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await s_Client.GetAsync(url))
                    {
                        m_Bytes = await r.Content.ReadAsByteArrayAsync();
                        if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e) { m_Error = e.InnerException?.Message ?? e.Message; }
                m_Done = true;
            });
        }

        public bool isDone { get { return m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }
        public override bool keepWaiting { get { return !m_Done; } }
    }
}
