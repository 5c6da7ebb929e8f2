// The example host, the part around the scripts: it builds the scenes as the Unity scenes hold them,
// drives the frames, and plays the camera, the target's tracking and the native app, one command a line.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;
using Vuforia;

/// <summary>
/// Start readies the platform hooks, registers the three scene builders and loads the first scene.
/// Main then hands each line of standard input to Command. Of the commands, key, tap, wait and load
/// also run frames.
/// </summary>
public static class Host
{
    /// <summary>The native Android app's activity, set as UnityPlayer.currentActivity.</summary>
    public class Activity
    {
        /// <summary>
        /// Runs the runnable at once on the calling thread, so the callback has finished before
        /// runOnUiThread returns.
        /// </summary>
        public void runOnUiThread(AndroidJavaRunnable runnable) { runnable(); }
        public void requestForParticulars(string text) { Say(text); }
        public void onTicketDetermined(string text) { Say(text); }
        public void onAvatarDisplayed(string text) { Say(text); }
        public void onClapStart(string text) { Say(text); }
        public void onReset(string text) { Say(text); }
        public void onPhotoAcquired(string text) { Say(text); }
        public void onSendEscape(string text) { Say(text); }

        /// <summary>
        /// CallerMemberName fills method with the caller's name, so onReset("x") prints
        /// "activity.onReset(x)".
        /// </summary>
        static void Say(string text, [CallerMemberName] string method = null) { Console.WriteLine("activity." + method + "(" + text + ")"); }
    }

    public static void Main(string[] args)
    {
        // args[0] is the platform and args[1] the first scene; with fewer than two arguments this
        // throws IndexOutOfRangeException before anything is set up.
        Start(args[0], args[1]);
        string line;
        while ((line = Console.ReadLine()) != null) Command(line);
    }

    public static void Start(string platform, string scene)
    {
        // Any platform word other than "android" or "ios" runs as LinuxEditor, which makes tap
        // feed the mouse instead of touches.
        Application.platform = platform == "android" ? RuntimePlatform.Android : platform == "ios" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.LinuxEditor;
        // Set before the first scene loads, so scripts reading currentActivity through GetStatic
        // find this Activity; on other platforms Start leaves the field unset and GetStatic would
        // throw KeyNotFoundException.
        if (platform == "android") new AndroidJavaClass("com.unity3d.player.UnityPlayer").SetStatic("currentActivity", new Activity());
        // For IOSLinking's assembly, imports from "__Internal" load libiosapp.so beside the host;
        // returning IntPtr.Zero for other names leaves them to the default lookup.
        if (platform == "ios")
            NativeLibrary.SetDllImportResolver(typeof(IOSLinking).Assembly, (name, assembly, path) =>
                name == "__Internal" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libiosapp.so")) : IntPtr.Zero);
        Application.dataPath = AppContext.BaseDirectory;
        // CreateDirectory returns the folder if it already exists, so files written there last
        // from one run to the next.
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ar-persistent")).FullName;
        // The keys must match the names scripts pass when loading a level; Load only logs a name
        // it does not find.
        PlayerLoop.scenes["exp_PrizeScan"] = PrizeScan;
        PlayerLoop.scenes["ARpanda_Xmas_wip02"] = Interactive;
        PlayerLoop.scenes["Keyboard"] = Keyboard;
        ShowQR(null);
        PlayerLoop.Load(scene, false);
        // This first frame runs Awake, Start and Update for the scene's scripts before any command
        // is read.
        PlayerLoop.Frame();
    }

    public static void Command(string line)
    {
        Console.WriteLine("> " + line);
        // A count of 4 keeps the rest of the line in word[3], so "send Panda Say hi there" passes
        // "hi there" as one argument.
        string[] word = line.Trim().Split(' ', 4);
        // A missing word (IndexOutOfRangeException) or a number that does not parse
        // (FormatException) prints its type and message, and reading goes on.
        try
        {
            switch (word[0])
            {
                case "send":
                    // Only an active object with exactly this name is found; the message runs at
                    // once with no frame, and with no argument word the method gets "".
                    GameObject target = GameObject.Find(word[1]);
                    if (target == null) Console.WriteLine("no active object " + word[1]);
                    else target.SendMessage(word[2], word.Length > 3 ? word[3] : "");
                    break;
                case "track":
                    // Every TrackableBehaviour gets the same status, and any word but "found"
                    // means NOT_FOUND; no frame runs here.
                    foreach (TrackableBehaviour trackable in PlayerLoop.FindAll<TrackableBehaviour>())
                        trackable.SetStatus(word[1] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                    break;
                case "qr":
                    // The text is everything after "qr " on the trimmed line, spaces kept; a bare
                    // "qr" blanks the camera frame again.
                    ShowQR(line.Trim().Length > 3 ? line.Trim().Substring(3) : null);
                    break;
                case "key":
                    // The key lasts one frame, since Frame clears Input.keys; GetKeyDown compares
                    // lowercase names, so Escape is "key escape".
                    Input.keys.Add(word[1]);
                    PlayerLoop.Frame();
                    break;
                case "tap":
                    Vector3 point = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
                    // Either input lasts one frame and is in screen pixels, matched against the
                    // boxes set by Box.
                    if (Application.platform == RuntimePlatform.LinuxEditor) { Input.mouseDown = true; Input.mousePosition = point; }
                    else Input.touches.Add(new Touch { phase = TouchPhase.Began, position = point });
                    PlayerLoop.Frame();
                    break;
                case "wait":
                    // At 0.1 s a frame, "wait 2" runs 20 frames; Math.Round rounds halves to even,
                    // so "wait 0.25" gives 2 frames and "wait 0.04" none.
                    for (int frames = (int)Math.Round(float.Parse(word[1]) * 10); frames > 0; frames--) PlayerLoop.Frame();
                    break;
                case "load":
                    // Unlike a script's level load, which waits for the end of a frame, this
                    // destroys the current objects and builds the scene at once.
                    PlayerLoop.Load(word[1], false);
                    PlayerLoop.Frame();
                    break;
                default:
                    Console.WriteLine("commands: send OBJECT METHOD [ARG], track found|lost, qr [TEXT], key K, tap X Y, wait SECONDS, load SCENE");
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>A 320x240 grayscale camera frame with a QR code of the text, or blank.</summary>
    static void ShowQR(string text)
    {
        // One byte per pixel, row by row, so pixel (x, y) sits at y * 320 + x.
        Vuforia.Image frame = new Vuforia.Image { BufferWidth = 320, BufferHeight = 240, Pixels = new byte[320 * 240] };
        // The writer scales the code to fit 320x240; the matrix is indexed [x, y] and is true
        // where a module is dark.
        ZXing.Common.BitMatrix code = text == null ? null : new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, 320, 240);
        // i % 320 is the column and i / 320 the row; dark modules become 0, and all other pixels,
        // or the whole frame when text is null, become 255.
        for (int i = 0; i < frame.Pixels.Length; i++) frame.Pixels[i] = (byte)(code != null && code[i % 320, i / 320] ? 0 : 255);
        CameraDevice.Instance.frame = frame;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Center and size are in screen pixels, because Raycast compares the tap point with them
    /// directly: an 80-wide box at (x, y) takes taps up to 40 pixels away on each axis.
    /// </summary>
    static void Box(GameObject target, float x, float y)
    {
        BoxCollider box = target.AddComponent<BoxCollider>();
        box.center = new Vector3(x, y, 0);
        box.size = new Vector3(80, 80, 80);
    }

    static Camera ARCamera()
    {
        return new GameObject("ARCamera").AddComponent<Camera>();
    }

    static void Selector(string scene)
    {
        GameObject selector = new GameObject("Selector");
        selector.AddComponent<MISelector>().mScene = scene;
        selector.AddComponent<SceneSelector>();
    }

    static void PrizeScan()
    {
        GameObject target = new GameObject("ImageTarget");
        target.AddComponent<TrackableBehaviour>();
        ARImageTarget scanner = target.AddComponent<ARImageTarget>();
        scanner.mAnimators = new ARAnimator[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject pose = Child("Animation" + (i + 1), target);
            // mAnimators[i] holds the ARAnimator of Animation(i + 1), and each drives only its own
            // Animator, starting in "idle" and fired by "play".
            ARAnimator poser = scanner.mAnimators[i] = pose.AddComponent<ARAnimator>();
            poser.m_Animators = new[] { pose.AddComponent<Animator>() };
            poser.m_DefaultState = "idle";
            poser.m_Trigger = "play";
        }
        scanner.mAnimators[0].gameObject.AddComponent<AnimationScript>().mImageTarget = scanner;
        ARCamera().gameObject.AddComponent<CameraImageAccess>().mImageTarget = scanner;
        Selector("Prize");
    }

    static void Interactive()
    {
        GameObject target = new GameObject("ImageTarget");
        target.AddComponent<TrackableBehaviour>();
        IntImageTarget imageTarget = target.AddComponent<IntImageTarget>();
        GameObject panda = Child("Panda", target);
        IntAnimator animator = panda.AddComponent<IntAnimator>();
        animator.m_MainAnimator = panda.AddComponent<Animator>();
        animator.m_ImageTarget = imageTarget;
        panda.AddComponent<AudioSource>();
        string[] names = { "Click", "Left", "Right", "NDP", "Hearts" };
        // On the 640x480 screen the boxes are 80 pixels wide and none overlap, so "tap 100 250"
        // falls only in Left (x 60 to 140, y 200 to 280).
        float[] x = { 320, 100, 540, 320, 320 }, y = { 240, 240, 240, 80, 400 };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject hit = Child(names[i], panda);
            Box(hit, x[i], y[i]);
            IntHitTarget hitTarget = hit.AddComponent<IntHitTarget>();
            hitTarget.m_Animator = animator;
            hitTarget.m_ImageTarget = imageTarget;
        }
        Camera camera = ARCamera();
        camera.gameObject.AddComponent<IntGesture>().mImageTarget = imageTarget;
        GameObject load = new GameObject("Load");
        // This box spans x 560 to 640 and y 0 to 80, clear of the panda's boxes; its level name
        // matches a key registered in Start.
        Box(load, 600, 40);
        TestLoadScene loader = load.AddComponent<TestLoadScene>();
        loader.mCamera = camera;
        loader.m_LevelName = "exp_PrizeScan";
        Selector("Interactive");
    }

    static void Keyboard()
    {
        GameObject panda = new GameObject("Panda");
        panda.AddComponent<Animator>();
        panda.AddComponent<AudioSource>();
        panda.AddComponent<activateTrigger>();
        panda.AddComponent<activateTrigger2>();
        audioEvent events = panda.AddComponent<audioEvent>();
        // GetFields returns public fields only, so each public AudioClip field of audioEvent gets
        // a clip named after the field, the name AudioSource.Play prints.
        foreach (FieldInfo clip in typeof(audioEvent).GetFields())
            if (clip.FieldType == typeof(AudioClip)) clip.SetValue(events, new AudioClip(clip.Name));
    }
}
