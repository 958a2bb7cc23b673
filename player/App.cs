// The start: does the host's part (Unity's player). It builds the app's scene as the Unity scene
// would, runs frames, feeds the commands' input and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using cn.sharesdk.unity3d;
using Veldanix.Arcolib.Samples;
using Object = UnityEngine.Object;

public static class App
{
    /// <summary>
    /// One frame of engine time; wait converts seconds to frames with it, so "wait 0.5" rounds 0.5
    /// / (1/30) to 15 frames.
    /// </summary>
    public const float FrameTime = 1f / 30;

    /// <summary>Clears the world and builds the splash, the AR scene it leads to and the model prefab.</summary>
    public static void Start()
    {
        // The reset comes first so that a second Start builds on an empty world.
        EngineLoop.Reset();
        // The size is set before the scene is built, because the photo's rect in BuildArScene
        // copies it and Run takes its touch points from it.
        Screen.width = 1136;
        Screen.height = 640;
        Application.quitRequested = false;
        Application.dataPath = AppContext.BaseDirectory;
        // Both cameras stay blank until a camera command puts a picture before one.
        WebCamTexture.pictures.Clear();
        EventSystem.pointerOverUI = false;
        // The model is registered as a prefab before anything runs; Describe uses that
        // registration to leave the prefab itself out of its report.
        Resources.prefabs["konglong1"] = BuildModel();
        // The AR scene is built first and left inactive, so the splash can hold it and show it
        // later.
        BuildSplash(BuildArScene());
    }

    /// <summary>
    /// The active state is set on the new object before it is parented, and the object is returned
    /// for further children.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Returns the added component rather than the object, so callers can assign it straight to a
    /// typed field.
    /// </summary>
    static T Child<T>(GameObject parent, string name, bool active = true) where T : Component =>
        Child(parent, name, active).AddComponent<T>();

    static AudioClip Clip(string name, float seconds) => new AudioClip { name = name, length = seconds };

    public static Tip BuildTip(GameObject parent)
    {
        var tip = Child<Tip>(parent, "Tip");
        // The text starts inactive, so no tip is reported until ShowTip turns it on.
        tip.text = Child<Text>(tip.gameObject, "Text", false);
        return tip;
    }

    public static GameObject BuildSplash(GameObject arScene)
    {
        var splash = new GameObject("Splash");
        // Fields are filled while the splash is inactive and it is activated last, so its
        // controller starts up with them already assigned.
        splash.SetActive(false);
        var loading = splash.AddComponent<LoadingCtroller>();
        loading.image_bg_iPhone = Child<Image>(splash, "BgIPhone");
        // Describe reports the iPad background whenever this object is active, and the iPhone one
        // otherwise.
        loading.image_bg_iPad = Child<Image>(splash, "BgIPad", false);
        loading.imageProgress = Child<Image>(splash, "Progress");
        loading.durationLimit = 3;
        loading.arScene = arScene;
        loading.tip = BuildTip(splash);
        splash.SetActive(true);
        return splash;
    }

    /// <summary>The AR scene, inactive until the splash shows it.</summary>
    public static GameObject BuildArScene()
    {
        var root = new GameObject("ArScene");
        root.SetActive(false);
        var controller = root.AddComponent<ArSceneController>();
        var input = root.AddComponent<InputModule>();
        var manager = root.AddComponent<UIMgr>();
        var sceneCamera = Child<Camera>(root, "SceneCamera");
        input.cameraRay = sceneCamera;
        Child<EventSystem>(root, "EventSystem");
        controller.player = Child<AudioSource>(root, "IntroPlayer");
        controller.playerBg = Child<AudioSource>(root, "BgMusic");
        // A 120 s clip with playOnAwake starts the music once the scene activates, and it stops by
        // itself when the clip ends.
        controller.playerBg.clip = Clip("bgmusic", 120);
        controller.playerBg.playOnAwake = true;
        var canvas = Child(root, "Canvas");

        // Every page starts inactive; UIPage.OnOpen activates whichever page UIMgr opens.
        var scan = Child<UIScanPage>(canvas, "ScanPage", false);
        scan.btnDown = Child(scan.gameObject, "BtnDown");
        scan.gameObject.AddComponent<RawImageAnimation>().image = Child<RawImage>(scan.gameObject, "ScanLine");
        var pro = Child<UIProPage>(canvas, "ProPage", false);
        pro.btnIntroPlaying = Child(pro.gameObject, "BtnIntroPlaying");
        pro.btnIntroPaused = Child(pro.gameObject, "BtnIntroPaused");
        pro.progress = Child<Slider>(pro.gameObject, "Progress");
        pro.bgImg = Child(pro.gameObject, "BgImg");
        var snap = Child<UISnapPage>(canvas, "SnapPage", false);
        snap.flipCameraBtn = Child(snap.gameObject, "BtnFlipCamera");
        var over = Child<UISnapOverPage>(canvas, "SnapOverPage", false);
        over.sceneCamera = sceneCamera;
        over.modelCamera = Child<Camera>(root, "ModelCamera");
        over.image = Child<RawImage>(over.gameObject, "Photo");
        // The photo covers the whole screen, 1136 by 640 after Start.
        over.image.gameObject.AddComponent<RectTransform>().rect = new Rect(0, 0, Screen.width, Screen.height);
        // The four share buttons are created hidden.
        over.buttons = new[] { "BtnWechat", "BtnGroups", "BtnQQ", "BtnQQZone" }.Select(n => Child(over.gameObject, n, false)).ToArray();
        over.ssdk = Child<ShareSDK>(root, "ShareSDK");
        // This tip sits on the root rather than the canvas; Describe reports every tip whose text
        // is active.
        over.tip = BuildTip(root);
        manager.pages = new List<UIPage>
        {
            scan, Child<UIMainPage>(canvas, "MainPage", false), pro, Child<UIHelpPage>(canvas, "HelpPage", false), snap, over
        };
        return root;
    }

    /// <summary>The prefab konglong1, inactive as prefabs are: the model, its sounds and animator.</summary>
    public static GameObject BuildModel()
    {
        var model = new GameObject("konglong1");
        model.SetActive(false);
        var roar = model.AddComponent<AudioSource>();
        roar.clip = Clip("roar", 3);
        // The clip lengths (3 s roar, 40 s intro) decide when the sources stop, because
        // AudioSource stops at the clip's end.
        model.AddComponent<KonglongBehaviorHandler>().introAudio = Clip("intro", 40);
        var body = Child(model, "Body");
        body.AddComponent<Animator>();
        var events = model.AddComponent<AnimationEventHandler>();
        events.player = roar;
        // The animator and renderer sit on the Body child; Describe finds the animator with
        // GetComponentInChildren.
        events.render = body.AddComponent<Renderer>();
        return model;
    }

    static void Frame()
    {
        EngineLoop.Step(FrameTime);
        // Keys and touches are cleared after the step, so a back press or touch lasts exactly one
        // frame.
        Input.keysDown.Clear();
        Input.touches = new Touch[0];
    }

    static void Touches(Vector2[] at, Vector2[] delta, TouchPhase phase)
    {
        // All fingers share one phase, and each finger's id is its index, so finger 0 keeps its id
        // across the frames of a gesture.
        Input.touches = at.Select((p, i) => new Touch { fingerId = i, position = p, deltaPosition = delta[i], phase = phase }).ToArray();
        EngineLoop.Step(FrameTime);
        Input.touches = new Touch[0];
    }

    /// <summary>Fingers land, move by step in each of steps frames, and lift.</summary>
    static void Gesture(Vector2[] fingers, Vector2[] step, int steps)
    {
        // Began and Ended carry zero movement, and only Moved frames carry step, so a gesture
        // takes steps + 2 frames.
        var still = new Vector2[fingers.Length];
        Touches(fingers, still, TouchPhase.Began);
        for (int s = 0; s < steps; s++)
        {
            fingers = fingers.Select((p, i) => p + step[i]).ToArray();
            Touches(fingers, step, TouchPhase.Moved);
        }
        Touches(fingers, still, TouchPhase.Ended);
    }

    public static Texture2D LoadPicture(string file)
    {
        // The 0x0 texture takes its size from the decoded image.
        var picture = new Texture2D(0, 0) { name = file };
        picture.LoadImage(File.ReadAllBytes(file));
        return picture;
    }

    /// <summary>
    /// With the invariant culture, "0.5" parses the same in any locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Runs one command and returns what the screen then shows.</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped so that repeated spaces don't count as words; Program never
        // passes a blank line.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        // With the 1136x640 screen, the centre is (568, 320) and the two fingers start at (468,
        // 320) and (668, 320).
        var apart = new[] { center - new Vector2(100, 0), center + new Vector2(100, 0) };
        switch (words[0])
        {
            case "wait":
                // The frame count is rounded, and the loop ends early once the app asks to quit.
                for (int i = 0; i < Math.Round(Number(words[1]) / FrameTime) && !Application.quitRequested; i++) Frame();
                break;
            case "back":
                Input.keysDown.Add(KeyCode.Escape);
                Frame();
                break;
            case "press":
                Press(words[1], words.Skip(2).ToArray());
                Frame();
                break;
            case "camera":
                // The picture is removed first, so "camera back none" leaves that device blank;
                // the device names are "back" and "front".
                WebCamTexture.pictures.Remove(words[1]);
                if (words[2] != "none") WebCamTexture.pictures[words[1]] = LoadPicture(words[2]);
                Frame();
                break;
            case "drag":
                // "drag 30 0" gives one finger that lands at the centre, moves once to (598, 320)
                // and lifts: three frames.
                Gesture(new[] { center }, new[] { new Vector2(Number(words[1]), Number(words[2])) }, 1);
                break;
            case "twodrag":
                // The move is split over three steps, so "twodrag 90 0" moves both fingers by 30 a
                // frame and by 90 in all.
                var move = new Vector2(Number(words[1]), Number(words[2])) * (1f / 3);
                Gesture(apart, new[] { move, move }, 3);
                break;
            case "pinch":
                // "pinch 100" moves each finger 10 outward in each of 5 frames, from 200 apart to
                // 300 apart; a negative amount brings them together.
                var spread = new Vector2(Number(words[1]) / 10, 0);
                Gesture(apart, new[] { spread * -1, spread }, 5);
                break;
            default:
                // An unknown command returns before any frame runs.
                return "unknown command: " + line;
        }
        return Describe();
    }

    /// <summary>A button: calls that public method on the active component of that type.</summary>
    static void Press(string target, string[] args)
    {
        // The target is "Type.Method". First throws when no type in UIMgr's assembly has that
        // simple name.
        var names = target.Split('.');
        var type = typeof(UIMgr).Assembly.GetTypes().First(t => t.Name == names[0]);
        var component = Object.FindObjectsOfType(type, false).OfType<Behaviour>().FirstOrDefault(b => b.enabled);
        if (null == component)
        {
            // Nothing is called, but Run still advances one frame.
            Debug.LogError("no active " + names[0]);
            return;
        }
        var method = type.GetMethod(names[1]);
        // Words after the target are converted in order to each parameter's type; fewer words than
        // parameters throws.
        var values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture));
        method.Invoke(component, values.ToArray());
    }

    /// <summary>What the screen shows: the page, a shown tip, the model and the sounds.</summary>
    public static string Describe()
    {
        // Once the app has quit, nothing else is reported.
        if (Application.quitRequested) return "screen: the app has quit";
        var shown = new List<string>();
        // The splash report takes precedence while a LoadingCtroller is found; otherwise the AR
        // scene's page is described.
        var loading = (LoadingCtroller)Object.FindObjectsOfType(typeof(LoadingCtroller), false).FirstOrDefault();
        if (null != loading)
        {
            // Progress prints as a whole percentage, so a fill of 0.5 shows as "50 %".
            shown.Add("splash " + (loading.image_bg_iPad.gameObject.activeSelf ? "iPad" : "iPhone")
                + " background, progress " + loading.imageProgress.fillAmount.ToString("P0", CultureInfo.InvariantCulture));
        }
        else if (null != UIMgr.inst && null != UIMgr.inst.curPage)
        {
            var controller = ArSceneController.Inst;
            shown.Add("page " + UIMgr.inst.curPage.id);
            shown.Add("camera " + ARControllerFact.Ins.GetCameraPos() + ", " + ArSceneController.klStatus);
            shown.Add("music " + (controller.playerBg.isPlaying ? "playing" : "stopped"));
            // Intro playback is reported only after a clip has been assigned.
            if (null != controller.player.clip)
            {
                shown.Add("intro " + (controller.player.isPlaying ? "playing" : "stopped") + " at " + controller.player.time.ToString("F1") + " s");
            }
        }
        foreach (Tip tip in Object.FindObjectsOfType(typeof(Tip), false))
        {
            if (tip.text.gameObject.activeSelf) shown.Add("tip \"" + tip.text.text + "\"");
        }
        // Inactive models are included so that a hidden model is reported too; the registered
        // prefab is skipped.
        foreach (KonglongBehaviorHandler model in Object.FindObjectsOfType(typeof(KonglongBehaviorHandler), true))
        {
            if (!Resources.prefabs.ContainsValue(model.gameObject))
            {
                var animator = model.gameObject.GetComponentInChildren<Animator>();
                shown.Add("model " + model.gameObject.name + " " + (model.gameObject.activeSelf ? "shown" : "hidden")
                    + " at " + model.transform.position + " scale " + model.transform.localScale.x.ToString("F2")
                    + " trigger " + ((animator ? animator.lastTrigger : null) ?? "none")
                    + (model.GetComponent<AudioSource>().isPlaying ? " roaring" : ""));
            }
        }
        return "screen: " + string.Join(" | ", shown);
    }

    /// <summary>Runs an Arcolib sample for one frame and returns its labels.</summary>
    public static List<string> Sample(Texture2D input, byte[] trainingPng = null)
    {
        // Reset clears the world, and the object is built inactive so the setup starts with its
        // input and training data already set.
        EngineLoop.Reset();
        var go = new GameObject("Sample");
        go.SetActive(false);
        if (null == trainingPng)
        {
            go.AddComponent<SimpleBarcodeSetup>().inputImage = input;
        }
        else
        {
            var setup = go.AddComponent<SimpleFeaturesSetup>();
            setup.inputImage = input;
            setup.trainingData = new TextAsset { bytes = trainingPng };
        }
        go.SetActive(true);
        EngineLoop.Step(FrameTime);
        // The list is copied, so later drawing doesn't change what is returned.
        return GUI.drawn.ToList();
    }
}
