// Stand-in for the game's ad-info server that AppConst.AdUrl and AdUrlCN point at: on this machine,
// it answers each GET with the base64 of an AdInfo JSON, as HttpRequestManager reads it.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class AdInfoServer
{
    /// <summary>Listens on the prefix, e.g. http://127.0.0.1:8642/, until the process ends.</summary>
    public static void Start(string prefix)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                Answer(await listener.GetContextAsync());
            }
        });
    }

    private static void Answer(HttpListenerContext context)
    {
        Console.WriteLine("[ad-info server] GET " + context.Request.Url.AbsolutePath);
        string json = "{\"showInters\":true,\"chinaView\":\"\",\"moregame\":\"\",\"time\":" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "}";
        byte[] body = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
