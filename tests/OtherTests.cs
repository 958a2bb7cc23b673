/*
 * Tests the samples and the scan, snap and enter-scan flows. Each scene object is built inactive
 * by hand, its fields are wired, and then the objects are switched on in a chosen order. The tests
 * drive the code through App.Run commands such as "wait" and "back" and through direct calls.
 * Static values such as FlipType.typei, ArSceneController.klStatus, Resources.prefabs and
 * CameraDevice.Instance carry over between tests, so each test sets the ones it relies on.
 */
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

/// <summary>The Arcolib samples, and the jobs of the other version: each test builds the few objects
/// that a scene of theirs would hold.</summary>
public class OtherTests
{
    [Fact]
    public void BarcodeSample_CountsTheNumberedQrCodes()
    {
        // Of the three codes only "1" and "3" parse as numbers, so the expected count is 2.
        Assert.Contains("BarcodeTracker has found 2 symbols.", App.Sample(Scene.Qr("1", "not a number", "3")));
    }

    [Fact]
    public void FeaturesSample_FindsTheTrainedPictureOnly()
    {
        var trained = Scene.Qr("1");
        // The PNG of the trained picture is the reference: the same code matches once, and code
        // "2" matches nothing.
        Assert.Contains("FeaturesTracker has found 1 symbols.", App.Sample(trained, trained.EncodeToPNG()));
        Assert.Contains("FeaturesTracker has found 0 symbols.", App.Sample(Scene.Qr("2"), trained.EncodeToPNG()));
    }

    /// <summary>The other version's AR camera root: ArSceneController with InputModule, and a camera.</summary>
    static GameObject ArCamera()
    {
        // Restarting the app and the loop clears what an earlier test left behind, and starting on
        // the back camera lets the flips be checked from a known side.
        App.Start();
        EngineLoop.Reset();
        CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
        var root = Scene.Inactive("ARCamera");
        root.AddComponent<ArSceneController>();
        root.AddComponent<InputModule>();
        return root;
    }

    static CanvasSnapController CanvasSnap(GameObject camera)
    {
        var snap = Scene.Inactive("CanvasSnap").AddComponent<CanvasSnapController>();
        // The Camera component goes on the AR camera root passed in, and the model transform sits
        // 5 units ahead on z.
        snap.ccc = camera.AddComponent<Camera>();
        snap.trans = new GameObject("Model").transform;
        snap.trans.position = new Vector3(0, 0, 5);
        return snap;
    }

    [Fact]
    public void VuforiaTarget_PutsTheModelOnItAndOnTheCameraWhenLost()
    {
        var camera = ArCamera();
        // The prefab is registered under the same name that konglong_name gets below, so the
        // handler can find it.
        Resources.prefabs["konglong1"] = App.BuildModel();
        var snap = CanvasSnap(camera);
        var target = Scene.Inactive("ImageTarget");
        var trackable = target.AddComponent<TrackableBehaviour>();
        var handler = target.AddComponent<ScanHandler>();
        handler.konglong_name = "konglong1";
        handler.arCamera = camera.transform;
        handler.canvasSnap = snap;
        string found = null, lost = null;
        handler.eventOnFound += name => found = name;
        handler.eventOnLost += name => lost = name;
        // All fields are wired while everything is inactive, and then activation runs in camera,
        // canvas, target order.
        camera.SetActive(true);
        snap.gameObject.SetActive(true);
        target.SetActive(true);
        App.Run("wait 0.1");

        trackable.SetSeen(true);
        // Single also asserts that exactly one model became active on the first sighting.
        var model = Scene.Active<KonglongBehaviorHandler>().Single().transform;
        Assert.Equal("ImageTarget", found);
        Assert.Same(target.transform, model.parent);
        // The found yaw is the lost yaw plus 180: 150 here against -30 below, and 210 against 30
        // after the flip.
        Assert.Equal(150, model.localEulerAngles.y);
        handler.PlayLoud();
        Assert.Equal("loud", model.gameObject.GetComponentInChildren<Animator>().lastTrigger);
        Assert.True(model.GetComponent<AudioSource>().isPlaying);
        handler.StopLoudAudio();
        Assert.False(model.GetComponent<AudioSource>().isPlaying);
        handler.PlayWalk();
        Assert.Equal("walk", model.gameObject.GetComponentInChildren<Animator>().lastTrigger);

        trackable.SetSeen(false);
        Assert.Equal("ImageTarget", lost);
        Assert.Same(camera.transform, model.parent);
        Assert.Equal(-30, model.localEulerAngles.y);

        // With typei 1, a flip while the target is lost mirrors the yaw from -30 to 30 once 0.2 s
        // have passed.
        FlipType.typei = 1;
        snap.OnPressCameraFlip();
        App.Run("wait 0.2");
        Assert.Equal(30, model.localEulerAngles.y);
        trackable.SetSeen(true);
        Assert.Equal(210, model.localEulerAngles.y);
    }

    [Fact]
    public void CanvasFlow_ShowsCanvasesAndFlipsTheCameraOverFrames()
    {
        var camera = ArCamera();
        var snap = CanvasSnap(camera);
        var scanOver = Scene.Inactive("CanvasScanOver").AddComponent<ScanOverController>();
        scanOver.canvasScanning = Scene.Inactive("CanvasScanning");
        scanOver.canvasSnap = snap.gameObject;
        scanOver.canvasHelp = Scene.Inactive("CanvasHelp");
        scanOver.canvasHelp.AddComponent<CanvasHelpController>().canvasScanOver = scanOver.gameObject;
        snap.canvasScanOver = scanOver.gameObject;
        snap.canvasSnapOver = Scene.Inactive("CanvasSnapOver");
        bool flipped = false;
        snap.eventCameraFlip += () => flipped = true;
        camera.SetActive(true);
        scanOver.gameObject.SetActive(true);

        scanOver.OnPressHelp();
        Assert.True(scanOver.canvasHelp.activeSelf);
        Assert.False(scanOver.gameObject.activeSelf);
        App.Run("back");
        Assert.True(scanOver.gameObject.activeSelf);
        Assert.False(scanOver.canvasHelp.activeSelf);

        // With status FRONT_FOUND and typei 9, the flip is not done after 0.1 s but is done after
        // 0.2 s. By then the camera faces front, typei is back to 0 and the status is BACK_LOST.
        scanOver.OnPressSnap();
        ArSceneController.klStatus = KONGLONG_STATUS.FRONT_FOUND;
        FlipType.typei = 9;
        snap.OnPressCameraFlip();
        snap.trans.position = new Vector3(0, 1, 5);
        App.Run("wait 0.1");
        Assert.False(flipped);
        App.Run("wait 0.1");
        Assert.True(flipped);
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_FRONT, CameraDevice.Instance.GetCameraDirection());
        Assert.Equal(0, FlipType.typei);
        Assert.Equal(KONGLONG_STATUS.BACK_LOST, ArSceneController.klStatus);

        // Back from the snap canvas is delayed too. The canvas stays up at once, and only after
        // 0.2 s is the back camera restored and scan-over shown.
        App.Run("back");
        Assert.True(snap.gameObject.activeSelf);
        App.Run("wait 0.2");
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_BACK, CameraDevice.Instance.GetCameraDirection());
        Assert.True(scanOver.gameObject.activeSelf);
        Assert.False(snap.gameObject.activeSelf);

        scanOver.OnPressSnap();
        snap.OnPressSnap();
        Assert.True(snap.canvasSnapOver.activeSelf);
    }

    [Fact]
    public void EnterScan_ShowsTheArSceneAndBackTwiceQuits()
    {
        App.Start();
        EngineLoop.Reset();
        LoadingCtroller.arSe = Scene.Inactive("ArScene");
        var enter = Scene.Inactive("CanvasEnterScan").AddComponent<EnterScanController>();
        enter.tip = App.BuildTip(enter.gameObject);
        enter.gameObject.SetActive(true);
        // The first back shows the tip text, and the second quits the app.
        Assert.Contains("再次点击返回键退出应用", App.Run("back"));
        Assert.Contains("the app has quit", App.Run("back"));

        enter.OnPressButton();
        Assert.True(LoadingCtroller.arSe.activeSelf);
        // A destroyed Unity object converts to false, so this checks that the enter canvas was
        // removed.
        Assert.False(enter);
    }
}
