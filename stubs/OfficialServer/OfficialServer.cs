// Stand-in for the official-account (WeChat gongzhonghao) server that XCOfficialPanel talks to (not rebuilt here):
// a plain HTTP server on this machine. gongzhonghao/erweima.php answers the address of the QR image it serves
// (gongzhonghao/qrcode.png), check.php answers "not followed" (Result 1000) unless Followed is set (Result 1001), and
// link.php answers Result 0. The game finds it through RCAT_OFFICIAL_SERVER (default http://127.0.0.1:8555).
// Start: dotnet run --project stubs/OfficialServer [-- http://127.0.0.1:8555/ [followed]]; a test may create one itself.
using System;
using System.Net;
using System.Text;
using System.Threading;

public class OfficialServer : IDisposable
{
    // A 21x21 grey-scale PNG standing for the QR code.
    static readonly byte[] QrImage = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABUAAAAVCAAAAACMfPpKAAAAIElEQVR42mNg+A8E6ATDf6zC2ETgmKBCIMEwahtNbQMAdrJesJRPMUgAAAAASUVORK5CYII=");

    readonly HttpListener mListener = new HttpListener();

    // Set by a test (or the "followed" argument): check.php then answers that the player follows the account.
    public volatile bool Followed;

    public OfficialServer(string prefix = "http://127.0.0.1:8555/")
    {
        mListener.Prefixes.Add(prefix);
        mListener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (mListener.IsListening)
        {
            HttpListenerContext context;
            try { context = mListener.GetContext(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception) { } // closed (Dispose) or the client gone while answering
        }
    }

    void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        string host = "http://" + context.Request.Url.Authority;
        byte[] body = QrImage;
        context.Response.ContentType = "image/png";
        if (path != "/gongzhonghao/qrcode.png")
        {
            string json = null;
            switch (path)
            {
                case "/gongzhonghao/erweima.php": json = "{\"code\":0,\"imgUrl\":\"" + host + "/gongzhonghao/qrcode.png\"}"; break;
                case "/gongzhonghao/check.php": json = "{\"Result\":" + (Followed ? 1001 : 1000) + "}"; break;
                case "/gongzhonghao/link.php": json = "{\"Result\":0}"; break;
                default: context.Response.StatusCode = 404; break;
            }
            body = Encoding.UTF8.GetBytes(json ?? "");
            context.Response.ContentType = "application/json";
        }
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    public void Dispose()
    {
        mListener.Close();
    }

    public static void Main(string[] args)
    {
        OfficialServer server = new OfficialServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8555/");
        server.Followed = Array.IndexOf(args, "followed") >= 0;
        Console.WriteLine("official-account server stand-in listening" + (server.Followed ? " (followed)" : ""));
        Thread.Sleep(Timeout.Infinite);
    }
}
