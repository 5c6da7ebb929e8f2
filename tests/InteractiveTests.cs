/*
 * Drives the example through Host commands on the interactive, keyboard and scanner scenes, then
 * checks the captured console lines and the scene objects left behind. Each test starts a fresh
 * run with Run from ScannerTests. Many then send further commands through Capture, so that only
 * the output of that later stretch is checked. Taps, keys, waits, track changes and send messages
 * are all plain command strings, and the Panda's animator bools and audio mute are read directly
 * between commands. Only the iOS test runs the example as a separate process, feeding its commands
 * on standard input.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static ScannerTests;

/// <summary>What the interactive scene, the scene selectors, the keyboard scene and the bridges do.</summary>
public class InteractiveTests
{
    /// <summary>
    /// Tap commands at fixed screen points. The first test shows which animator bool each one sets
    /// once the character is awake.
    /// </summary>
    const string Click = "tap 320 240", Left = "tap 100 240", Right = "tap 540 240", NDP = "tap 320 80", Hearts = "tap 320 400";

    /// <summary>
    /// Looked up on every call rather than cached, so it finds the Panda of the scene loaded by the
    /// latest Run.
    /// </summary>
    static Animator Panda() { return GameObject.Find("Panda").GetComponent<Animator>(); }

    [Fact]
    public void TapsWakeTheCharacterThenActOnEachHitTarget()
    {
        // The first Click only wakes the sleeping character and reports an empty ticket. After the
        // 0.1 s wait the same point sets eat, and each later tap sets its own bool. The sequence
        // must also produce a trigger-auto focus change and, from escape, the escape call to the
        // activity.
        string output = Run("android", "ARpanda_Xmas_wip02", "track found", Click, "wait 0.1", Click, Left, Right, NDP, Hearts, "tap 10 450", "key escape");
        Assert.Contains("activity.onTicketDetermined({})", output);
        foreach (string action in new[] { "wakeup", "eat", "tickle_screenL", "tickle_screenR", "NDP", "xmas" })
            Assert.Contains("Panda: " + action + " = true", output);
        Assert.Contains("FOCUS_MODE_TRIGGERAUTO", output);
        Assert.Contains("activity.onSendEscape(YES)", output);
    }

    [Fact]
    public void ASleepingCharacterIgnoresLeftRightNDPAndHearts()
    {
        string output = Run("android", "ARpanda_Xmas_wip02", "track found", Left, Right, NDP, Hearts, "wait 0.1");
        // No bool is reported set and focus is never triggered, so taps on a character that was
        // not woken are dropped entirely.
        Assert.DoesNotContain(" = true", output);
        Assert.DoesNotContain("FOCUS_MODE_TRIGGERAUTO", output);
    }

    [Fact]
    public void CharacterSleepsTenToTwelveSecondsAfterItsLastActionAndActionBoolsClear()
    {
        // Timeline: wakeup at 0 s, and its bool is already clear at 0.1 s. The Click at 9.6 s
        // still counts as an action (eat), and waiting until 19.4 s, 9.8 s after that action,
        // brings no sleep. At 21.7 s, 12.1 s after the last action, the character has slept, so
        // the Click wakes it again and the empty ticket is reported.
        string output = Run("android", "ARpanda_Xmas_wip02", "track found", Click, "wait 0.1");
        Assert.False(Panda().GetBool("wakeup"));
        output = Capture(() => { foreach (string c in new[] { "wait 9.5", Click, "wait 9.8" }) Host.Command(c); });
        Assert.Contains("Panda: eat = true", output);
        Assert.DoesNotContain("onTicketDetermined", output);
        output = Capture(() => { foreach (string c in new[] { "wait 2.3", Click }) Host.Command(c); });
        Assert.Contains("activity.onTicketDetermined({})", output);
    }

    [Fact]
    public void AudioPlaysOnlyWhileTheTargetIsTracked()
    {
        // Track found unmutes the Panda's audio and reports the avatar shown. Track lost mutes it
        // and reports it hidden. The editor platform unmutes on track found as well.
        string output = Run("android", "ARpanda_Xmas_wip02", "track found");
        Assert.False(Panda().GetComponent<AudioSource>().mute);
        Assert.Contains("activity.onAvatarDisplayed(YES)", output);
        output = Capture(() => Host.Command("track lost"));
        Assert.True(Panda().GetComponent<AudioSource>().mute);
        Assert.Contains("activity.onAvatarDisplayed(NO)", output);
        Run("editor", "ARpanda_Xmas_wip02", "track found");
        Assert.False(Panda().GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void InteractiveScreenshotAndSnapshotReportTheirFiles()
    {
        string shot = "shot-" + Guid.NewGuid() + ".png", snap = "snap-" + Guid.NewGuid() + ".png";
        // The third screenshot targets a directory that does not exist, so its file never appears.
        // No EMPTY shows 29.8 s after that request, and it arrives within 0.4 s more. The snapshot
        // file must start with the expected four bytes.
        string output = Run("android", "ARpanda_Xmas_wip02", "send ImageTarget TakeScreenShot " + shot, "wait 0.1", "send ImageTarget TakeSnapshot " + snap, "wait 0.1",
            "send ImageTarget TakeScreenShot missing-" + Guid.NewGuid() + "/shot.png", "wait 29.8");
        Assert.Contains("activity.onPhotoAcquired(" + Application.persistentDataPath + "/" + shot + ")", output);
        Assert.Contains("activity.onPhotoAcquired(" + Application.persistentDataPath + "/" + snap + ")", output);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Application.persistentDataPath + "/" + snap)[..4]);
        Assert.DoesNotContain("EMPTY", output);
        Assert.Contains("activity.onPhotoAcquired(EMPTY)", Capture(() => Host.Command("wait 0.4")));
    }

    [Fact]
    public void MISelectorLoadsTheOtherScene()
    {
        // From the scanner scene, StartInteractive loads the scene holding Load. StartPrizeScanner
        // then returns: Load is gone and the ARImageTarget scanner is back.
        Run("android", "exp_PrizeScan", "send Selector StartInteractive", "wait 0.1");
        Assert.NotNull(GameObject.Find("Load"));
        Capture(() => { Host.Command("send Selector StartPrizeScanner"); Host.Command("wait 0.1"); });
        Assert.Null(GameObject.Find("Load"));
        Assert.NotNull(GameObject.Find("ImageTarget").GetComponent<ARImageTarget>());
    }

    [Fact]
    public void MISelectorDoesNotReloadTheSceneItMarks()
    {
        // Each selector message names the scene already running, so no load is logged and the very
        // same ImageTarget object survives.
        foreach (string[] scene in new[] { new[] { "exp_PrizeScan", "StartPrizeScanner" }, new[] { "ARpanda_Xmas_wip02", "StartInteractive" } })
        {
            Run("android", scene[0]);
            GameObject target = GameObject.Find("ImageTarget");
            string output = Capture(() => { Host.Command("send Selector " + scene[1]); Host.Command("wait 0.1"); });
            Assert.DoesNotContain("Loading scene", output);
            Assert.Same(target, GameObject.Find("ImageTarget"));
        }
    }

    [Fact]
    public void SceneSelectorLoadsTheLevelItIsGiven()
    {
        // ChangeInteractive takes the scene name as its argument. The IntImageTarget component
        // shows the interactive scene came up.
        Run("android", "exp_PrizeScan", "send Selector ChangeInteractive ARpanda_Xmas_wip02", "wait 0.1");
        Assert.NotNull(GameObject.Find("ImageTarget").GetComponent<IntImageTarget>());
    }

    [Fact]
    public void TapOnLoadTurnsTheCameraOffAndAddsThePrizeScanner()
    {
        // This tap lands on Load. Afterwards the main camera carries CameraImageAccess and exactly
        // two cameras exist.
        Run("android", "ARpanda_Xmas_wip02", "tap 600 40", "wait 0.1");
        Assert.NotNull(GameObject.Find("Load"));
        Assert.NotNull(Camera.main.GetComponent<CameraImageAccess>());
        Assert.Equal(2, PlayerLoop.FindAll<Camera>().Count());
    }

    [Fact]
    public void KeysSetTheCharacterBoolsWhileHeld()
    {
        Run("editor", "Keyboard");
        // Keys and bools are paired by index, q with wakeup through y with xmas. Each bool is true
        // right after its key and false after a 0.1 s wait.
        string[] keys = { "q", "w", "e", "r", "t", "y" }, bools = { "wakeup", "eat", "tickle_screenL", "tickle_screenR", "NDP", "xmas" };
        for (int i = 0; i < keys.Length; i++)
        {
            Capture(() => Host.Command("key " + keys[i]));
            Assert.True(Panda().GetBool(bools[i]));
            Capture(() => Host.Command("wait 0.1"));
            Assert.False(Panda().GetBool(bools[i]));
        }
    }

    [Fact]
    public void KeyQSetsNextWhileHeld()
    {
        // q sets next as well as wakeup, and next clears after the wait in the same way.
        Run("editor", "Keyboard", "key q");
        Assert.True(Panda().GetBool("next"));
        Capture(() => Host.Command("wait 0.1"));
        Assert.False(Panda().GetBool("next"));
    }

    [Fact]
    public void AnimationEventsPlayTheirClips()
    {
        Run("editor", "Keyboard");
        // Every AudioClip field of audioEvent is exercised by name. A field named hop, for
        // example, would be sent as playHop and must log that Panda plays hop.
        foreach (FieldInfo clip in typeof(audioEvent).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            string output = Capture(() => Host.Command("send Panda play" + char.ToUpper(clip.Name[0]) + clip.Name.Substring(1)));
            Assert.Contains("Panda: plays " + clip.Name, output);
        }
    }

    [Fact]
    public void AndroidBridgeReachesTheActivityWithEachString()
    {
        // A host is started first, then a fresh AndroidPlatformLink is called directly. Bools
        // become YES or NO, calls with no argument report YES, and RequestForParticular reaches
        // requestForParticulars. Each call must end its own line.
        Run("android", "Keyboard");
        AndroidPlatformLink link = new AndroidPlatformLink();
        string output = Capture(() =>
        {
            link.RequestForParticular("A-1");
            link.OnTicketDetermined("{}");
            link.OnAvatarDisplayed(true);
            link.OnAvatarDisplayed(false);
            link.OnClapStart();
            link.OnReset();
            link.OnPhotoAcquired("/p.png");
            link.OnSendEscape();
        });
        foreach (string call in new[] { "requestForParticulars(A-1)", "onTicketDetermined({})", "onAvatarDisplayed(YES)", "onAvatarDisplayed(NO)",
            "onClapStart(YES)", "onReset(YES)", "onPhotoAcquired(/p.png)", "onSendEscape(YES)" })
            Assert.Contains("activity." + call + "\n", output);
    }

    [Fact]
    public void IOSBridgeReachesTheAppsCFunctions()
    {
        // The example runs as its own process on the ios platform. Closing standard input ends its
        // command list, and ReadToEnd collects all output before waiting for exit. Each expected
        // entry is an underscore-prefixed function, and the mock ticket answer is matched only up
        // to its animation field.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "example.dll ios exp_PrizeScan")
        {
            WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true
        };
        Process example = Process.Start(start);
        example.StandardInput.Write(string.Join("\n", "track found", "qr A-1", "wait 0.5", CheckWinner(Winner, "\"mock\":\"1\""), "send Animation1 DoThings",
            "send ImageTarget TakeScreenShot ios.png", "wait 0.1", "track lost", "wait 2.1") + "\n");
        example.StandardInput.Close();
        string output = example.StandardOutput.ReadToEnd();
        example.WaitForExit();
        foreach (string call in new[] { "_DebugLog(mPlatformLink = IOSLinking)", "_OnAvatarDisplayed(YES)", "_RequestForParticular(A-1)",
            "_OnTicketDetermined({\"response\":\"1\",\"animation\":\"1\"", "_OnClapStart(YES)", "_OnPhotoAcquired(/", "_OnAvatarDisplayed(NO)", "_OnReset(YES)" })
            Assert.Contains(call, output);
    }
}
