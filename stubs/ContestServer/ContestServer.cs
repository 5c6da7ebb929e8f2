// Stand-in for the contest server, not the server: on 127.0.0.1, it reads the posted form and answers
// animation "1" for the winning codes it was started with and "4" for any other code.
// Usage: dotnet run --project stubs/ContestServer -- PORT [WINNING_CODE ...]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public static class ContestServer
{
    public static void Main(string[] args)
    {
        Serve(args);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on 127.0.0.1:args[0] and answers on a background thread.</summary>
    public static void Serve(string[] args)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("contest server on http://127.0.0.1:" + args[0] + "/");
        new Thread(() => { while (true) Answer(listener.GetContext(), args.Skip(1).ToArray()); }) { IsBackground = true }.Start();
    }

    static void Answer(HttpListenerContext context, string[] winners)
    {
        string form = new StreamReader(context.Request.InputStream).ReadToEnd();
        string code = HttpUtility.ParseQueryString(form)["code"];
        bool won = winners.Contains(code);
        string answer = "{\"response\":\"1\",\"animation\":\"" + (won ? "1" : "4") + "\",\"message\":\""
            + (won ? "Congratulations, you have won!" : "Better luck next time.") + "\"}";
        Console.WriteLine("code " + code + ": " + answer);
        byte[] body = Encoding.UTF8.GetBytes(answer);
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(body);
        context.Response.Close();
    }
}
