/*
 * Drives the prize scanner scene through Host commands and checks three things: the bridge calls
 * printed to the console, which AnimationN objects exist, and timings of a few seconds. Capture
 * swaps Console.Out for a StringWriter around an action, and Run wraps Host.Start plus a command
 * list in it; both helpers are shared with the interactive tests. Winner checks go either to the
 * mock path or to a local HTTP server on a port taken from FreePort. Parallel test runs are turned
 * off because the console writer and the running host are shared process-wide.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using SimpleJSON;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the prize scanner scene does, run through the example's scenes and commands.</summary>
public class ScannerTests
{
    /// <summary>
    /// The mock check treats this code as winning. The mock test shows one more winning code, and
    /// that changing its last two characters makes it lose.
    /// </summary>
    public const string Winner = "93c14410b30a0c0eb9ce172d56febd03";

    /// <summary>
    /// Restores the previous writer in finally, so a failure inside the action cannot leave later
    /// tests writing into this buffer.
    /// </summary>
    public static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// Each call starts the host afresh on the given platform and scene, then sends the commands in
    /// order. The returned text holds everything printed by both steps.
    /// </summary>
    public static string Run(string platform, string scene, params string[] commands)
    {
        return Capture(() =>
        {
            Host.Start(platform, scene);
            foreach (string command in commands) Host.Command(command);
        });
    }

    /// <summary>
    /// Counts non-overlapping occurrences by splitting: "xAyA" split on "A" gives three pieces, so
    /// 2.
    /// </summary>
    public static int Count(string output, string part) { return output.Split(part).Length - 1; }

    /// <summary>
    /// The code and the source fragment are inserted without escaping, with source as the last JSON
    /// field (either the mock flag or a url), so both must already be valid JSON text.
    /// </summary>
    public static string CheckWinner(string code, string source)
    {
        return "send ImageTarget CheckWinner {\"name\":\"Ann Lee\",\"ic\":\"S1234567A\",\"contact\":\"91234567\",\"email\":\"ann@mail.test\",\"code\":\"" + code + "\"," + source + "}";
    }

    static string Mock(string code) { return CheckWinner(code, "\"mock\":\"1\""); }

    static bool Shown(int animation) { return GameObject.Find("Animation" + animation) != null; }

    static string Url(int port) { return "\"url\":\"http://127.0.0.1:" + port + "/contest\""; }

    /// <summary>
    /// Binding to port 0 lets the OS pick a free loopback port, which is read back and released for
    /// the test server.
    /// </summary>
    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [Fact]
    public void TicketScanHidesTheResultAndAsksForTheParticularsOfANewCode()
    {
        // The bare qr read asks for nothing, so exactly two requests arrive. Reading B-2 after the
        // mock result also removes Animation1.
        string output = Run("android", "exp_PrizeScan", "track found", "qr A-1", "wait 0.5", Mock(Winner), "qr B-2", "wait 0.5", "qr", "wait 1");
        Assert.Contains("activity.requestForParticulars(A-1)", output);
        Assert.Contains("activity.requestForParticulars(B-2)", output);
        Assert.False(Shown(1));
        Assert.Equal(2, Count(output, "requestForParticulars("));
    }

    [Fact]
    public void ACodeHeldInViewIsAskedOnceUntilAnotherCodeIsRead()
    {
        // Three seconds with A-1 in view bring only one request. Then B-2 followed by A-1 brings
        // exactly one new A-1 request, because a different code was read in between.
        string output = Run("android", "exp_PrizeScan", "track found", "qr A-1", "wait 3");
        Assert.Equal(1, Count(output, "requestForParticulars(A-1)"));
        output = Capture(() => { foreach (string c in new[] { "qr B-2", "wait 0.5", "qr A-1", "wait 0.5" }) Host.Command(c); });
        Assert.Equal(1, Count(output, "requestForParticulars(A-1)"));
    }

    [Fact]
    public void MockCheckShowsAndPlaysAnimation1ForTheTwoWinningCodesAndAnimation4ForOthers()
    {
        foreach (string code in new[] { Winner, "0793215f0050f4c97ebd3d92a9d1017a", "93c14410b30a0c0eb9ce172d56febd04" })
        {
            // Only the code ending in 04 loses, so it expects Animation4 and the other two expect
            // Animation1. Shown(5 - expected) checks that the other of 1 and 4 is absent.
            int expected = code.EndsWith("04") ? 4 : 1;
            string output = Run("android", "exp_PrizeScan", "track found", Mock(code));
            Assert.True(Shown(expected));
            Assert.False(Shown(5 - expected));
            // The animator must log its idle state before its play state.
            int idle = output.IndexOf("Animation" + expected + ": state idle");
            Assert.True(idle >= 0 && idle < output.IndexOf("Animation" + expected + ": state play"));
            Assert.Contains("activity.onTicketDetermined({\"response\":\"1\",\"animation\":\"" + expected + "\"", output);
        }
        Run("editor", "exp_PrizeScan", "track found", Mock(Winner));
        Assert.True(Shown(1));
    }

    [Fact]
    public void ContestServerCheckShowsTheAnimatorOfItsAnswerAndForwardsTheAnswer()
    {
        int port = FreePort();
        // The server is started on the port with WIN-1. The checks below show WIN-1 answered with
        // animation 1 and LOSE-2 with animation 4.
        ContestServer.Serve(new[] { port.ToString(), "WIN-1" });
        string output = Run("android", "exp_PrizeScan", "track found", CheckWinner("LOSE-2", Url(port)), "wait 0.1");
        Assert.True(Shown(4));
        Assert.Contains("activity.onTicketDetermined({\"response\":\"1\",\"animation\":\"4\"", output);
        output = Run("android", "exp_PrizeScan", "track found", CheckWinner("WIN-1", Url(port)), "wait 0.1");
        Assert.True(Shown(1));
        // After the second run, only the new answer's animator is present.
        Assert.False(Shown(4));
        Assert.Contains("activity.onTicketDetermined({\"response\":\"1\",\"animation\":\"1\"", output);
        // MICheckWinner is also driven directly against the scene's scanner. Two requests in a row
        // must both be forwarded once the 0.1 s wait lets them finish.
        MICheckWinner checker = new MICheckWinner();
        checker.SetController(GameObject.Find("ImageTarget").GetComponent<ARImageTarget>());
        output = Capture(() => { checker.Execute("{\"code\":\"LOSE-2\"," + Url(port) + "}"); checker.Execute("{\"code\":\"WIN-1\"," + Url(port) + "}"); Host.Command("wait 0.1"); });
        Assert.Contains("activity.onTicketDetermined({\"response\":\"1\",\"animation\":\"4\"", output);
        Assert.Contains("activity.onTicketDetermined({\"response\":\"1\",\"animation\":\"1\"", output);
    }

    [Fact]
    public void AnAnswerWithoutAnimationShowsNothingButIsForwarded()
    {
        int port = FreePort();
        // A one-shot listener: it answers a single request with response 0 and no animation field,
        // then its task ends.
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        Task.Run(() =>
        {
            HttpListenerContext context = server.GetContext();
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"response\":\"0\",\"message\":\"Invalid code\"}"));
            context.Response.Close();
        });
        string output = Run("android", "exp_PrizeScan", "track found", CheckWinner("C-3", Url(port)), "wait 0.1");
        server.Stop();
        // None of Animation1 to Animation4 appears, yet the body is forwarded to the activity
        // unchanged.
        for (int i = 1; i <= 4; i++) Assert.False(Shown(i));
        Assert.Contains("activity.onTicketDetermined({\"response\":\"0\",\"message\":\"Invalid code\"})", output);
    }

    [Fact]
    public void TwoSecondsAfterALossTheResultIsHiddenTheCodeClearedAndTheAppReset()
    {
        // Lost at t, the result is still shown at t+1.9 s. By t+2.1 s it is gone and the app is
        // reset. On the next track found, A-1 is asked for again without a new qr command, because
        // the stored code was cleared.
        string output = Run("android", "exp_PrizeScan", "track found", "qr A-1", "wait 0.5", Mock(Winner), "track lost", "wait 1.9");
        Assert.Contains("activity.onAvatarDisplayed(YES)", output);
        Assert.Contains("activity.onAvatarDisplayed(NO)", output);
        Assert.True(Shown(1));
        output = Capture(() => { foreach (string c in new[] { "wait 0.2", "track found", "wait 0.5" }) Host.Command(c); });
        Assert.False(Shown(1));
        Assert.Contains("activity.onReset(YES)", output);
        Assert.Contains("activity.requestForParticulars(A-1)", output);
    }

    [Fact]
    public void ATargetBackWithinTwoSecondsKeepsItsCodeAndAnimator()
    {
        // Two losses of one second each, with tracking found between them, never reach the
        // two-second limit. So nothing resets and A-1 is asked for once.
        string output = Run("android", "exp_PrizeScan", "track found", "qr A-1", "wait 0.5", Mock(Winner), "track lost", "wait 1", "track found", "wait 0.5", "track lost", "wait 1", "track found", "wait 2");
        Assert.True(Shown(1));
        Assert.DoesNotContain("onReset", output);
        Assert.Equal(1, Count(output, "requestForParticulars(A-1)"));
    }

    [Fact]
    public void ScannerCommandsResetTheCodeStopFadeAndTakeParticulars()
    {
        // ResetQRCode clears the stored code, so A-1 is asked for again. Two Fade messages leave
        // the first animator with a localScale.z of 0.98. SetPersonalInfo stores its JSON in the
        // private mParticulars, which is read here by reflection.
        string output = Run("android", "exp_PrizeScan", "track found", "qr A-1", "wait 0.5", "send ImageTarget ResetQRCode", "wait 0.2",
            Mock(Winner), "send ImageTarget Fade", "send ImageTarget Fade", "send ImageTarget SetPersonalInfo {\"name\":\"Ann Lee\"}");
        Assert.Equal(2, Count(output, "requestForParticulars(A-1)"));
        ARImageTarget scanner = GameObject.Find("ImageTarget").GetComponent<ARImageTarget>();
        Assert.Equal(0.98f, scanner.mAnimators[0].transform.localScale.z, 3);
        JSONNode particulars = (JSONNode)typeof(ARImageTarget).GetField("mParticulars", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scanner);
        Assert.Equal("Ann Lee", (string)particulars["name"]);
        // StopAll hides the result and resets the app at once.
        output = Capture(() => Host.Command("send ImageTarget StopAll"));
        Assert.False(Shown(1));
        Assert.Contains("activity.onReset(YES)", output);
    }

    [Fact]
    public void ScannerScreenshotReportsTheFileOnceItExists()
    {
        string file = "shot-" + Guid.NewGuid() + ".png";
        // The report carries the full path under persistentDataPath, and the written file must
        // start with the expected four bytes.
        string output = Run("android", "exp_PrizeScan", "send ImageTarget TakeScreenShot " + file, "wait 0.1");
        string path = Application.persistentDataPath + "/" + file;
        Assert.Contains("activity.onPhotoAcquired(" + path + ")", output);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(path)[..4]);
    }

    [Fact]
    public void ScannerScreenshotThatCannotBeWrittenReportsEmptyAfterFiveSeconds()
    {
        // The directory does not exist, so no file appears. Nothing is reported at 4.9 s, and
        // EMPTY arrives by 5.2 s.
        string output = Run("android", "exp_PrizeScan", "send ImageTarget TakeScreenShot missing-" + Guid.NewGuid() + "/shot.png", "wait 4.9");
        Assert.DoesNotContain("onPhotoAcquired", output);
        Assert.Contains("activity.onPhotoAcquired(EMPTY)", Capture(() => Host.Command("wait 0.3")));
    }

    [Fact]
    public void ScannerCameraInputEscapesAndFocuses()
    {
        // The tap switches focus to trigger auto, and AdjustFocus then sets continuous auto. So
        // the last continuous entry must follow the first trigger entry.
        string output = Run("android", "exp_PrizeScan", "key escape", "tap 10 10", "send ARCamera AdjustFocus");
        Assert.Contains("activity.onSendEscape(YES)", output);
        int trigger = output.IndexOf("FOCUS_MODE_TRIGGERAUTO");
        Assert.True(trigger > 0 && output.LastIndexOf("FOCUS_MODE_CONTINUOUSAUTO") > trigger);
    }

    [Fact]
    public void ClapEventReportsAClapStart()
    {
        // No track found is needed: the mock winning check shows Animation1, and its DoThings
        // message reports the clap start.
        string output = Run("android", "exp_PrizeScan", Mock(Winner), "send Animation1 DoThings");
        Assert.Contains("activity.onClapStart(YES)", output);
    }
}
