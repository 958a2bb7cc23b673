/*
 * Plays the app's jobs end to end on the engine in stubs. Each test boots the app through
 * App.Start, Scene.Play or Scene.MainPage, drives it with steps passed to Scene.Run and
 * Scene.Show, and asserts on the page on screen, the model, the AR camera side and the text the
 * steps return. Page reads UIMgr.inst.curPage.id when it is used, so each assertion sees the page
 * after the last step. Some tests set static state directly, such as FlipType.typei and
 * EventSystem.pointerOverUI.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The jobs of the app, each from the start as the player runs it.</summary>
public class JobTests
{
    static UIPageID Page => UIMgr.inst.curPage.id;

    [Fact]
    public void Splash_FillsItsBarThenShowsTheArScene()
    {
        App.Start();
        var loading = Scene.Active<LoadingCtroller>().Single();
        // 1.5 s in, the bar is expected near half full, between 0.45 and 0.55.
        Scene.Run("wait 1.5");
        Assert.InRange(loading.imageProgress.fillAmount, 0.45f, 0.55f);
        Assert.True(loading.image_bg_iPhone.gameObject.activeSelf);
        Assert.False(loading.image_bg_iPad.gameObject.activeSelf);
        // By 3.1 s the splash is over: Assert.False(loading) uses the engine's bool conversion,
        // which turns false once the controller is destroyed.
        Scene.Run("wait 1.6");
        Assert.False(loading);
        Assert.True(ArSceneController.Inst.gameObject.activeInHierarchy);
        Assert.Equal(UIPageID.ScanPage, Page);
    }

    [Fact]
    public void BackTwiceOnTheSplash_Quits()
    {
        Assert.Contains("tip \"再次点击返回键退出应用\"", Scene.Play("back"));
        // Waiting 2.1 s prints no tip, and the back press after that does not quit.
        Assert.DoesNotContain("tip", Scene.Run("wait 2.1"));
        Assert.DoesNotContain("quit", Scene.Run("back"));
        // Two presses 0.5 s apart quit, while presses 2.1 s apart did not, so the quit window lies
        // between those gaps.
        Assert.Contains("the app has quit", Scene.Run("wait 0.5", "back"));
    }

    [Fact]
    public void ScanPage_ScrollsStartsTheCameraAfterASecondAndHidesTheModel()
    {
        Scene.Play("wait 3.1");
        Assert.Equal(UIPageID.ScanPage, Page);
        // At 3.1 s the scan page is up but the camera is not running; one more second starts the
        // back camera and moves the scan line.
        Assert.Equal(CamPos.Unknown, ARControllerFact.Ins.GetCameraPos());
        var line = Scene.Active<RawImageAnimation>().Single().image;
        float x = line.uvRect.x;
        Scene.Run("wait 1");
        Assert.Equal(CamPos.BackFace, ARControllerFact.Ins.GetCameraPos());
        Assert.NotEqual(x, line.uvRect.x);

        Scene.Show("back", "1");
        // With target 1 on the back camera, the model stays hidden on the scan page for 0.2 s; 1.2
        // s later the main page opens and the model shows.
        Scene.Run("wait 0.2", "press UIMainPage.OnPressBack");
        var model = ArSceneController.Inst.GetBehaviorHandler(9999);
        Assert.Equal(UIPageID.ScanPage, Page);
        Assert.False(model.gameObject.activeSelf);
        Scene.Run("wait 1.2");
        Assert.Equal(UIPageID.MainPage, Page);
        Assert.True(model.gameObject.activeSelf);
    }

    [Fact]
    public void Marker_ShowsItsModelAndOpensTheMainPage_LostKeepsIt()
    {
        Scene.Play("wait 4.5");
        // Target 2 brings up no model and no main page; target 1 clones its prefab, named with the
        // "(Clone)" suffix from Instantiate.
        Scene.Show("back", "2");
        Scene.Run("wait 0.2");
        Assert.Equal(UIPageID.ScanPage, Page);
        Assert.Empty(Scene.Active<KonglongBehaviorHandler>());

        Scene.Show("back", "1");
        Scene.Run("wait 0.2");
        var model = Scene.Active<KonglongBehaviorHandler>().Single();
        Assert.Equal("konglong1(Clone)", model.gameObject.name);
        Assert.Equal(UIPageID.MainPage, Page);
        Assert.Equal(KONGLONG_STATUS.BACK_FOUND, ArSceneController.klStatus);

        // Losing the target sets BACK_LOST but leaves the model active.
        Scene.Run("camera back none");
        Assert.Equal(KONGLONG_STATUS.BACK_LOST, ArSceneController.klStatus);
        Assert.True(model.gameObject.activeSelf);

        Scene.Run("press UIMainPage.OnPressSnap", "press UISnapPage.OnPressCameraFlip");
        Scene.Show("front", "1");
        Scene.Run("wait 0.1");
        Assert.Equal(KONGLONG_STATUS.FRONT_FOUND, ArSceneController.klStatus);
    }

    [Fact]
    public void MainPage_RoarsWalksAndOpensItsPages()
    {
        var model = Scene.MainPage();
        var animator = model.gameObject.GetComponentInChildren<Animator>();
        Scene.Run("press UIMainPage.OnPressLoud");
        Assert.Equal("loud", animator.lastTrigger);
        Assert.True(model.GetComponent<AudioSource>().isPlaying);
        Scene.Run("press UIMainPage.OnPressWalk");
        Assert.Equal("walk", animator.lastTrigger);
        foreach (var (button, page) in new[] { ("OnPressHelp", UIPageID.HelpPage), ("OnPressELRERIX", UIPageID.ProPage), ("OnPressSnap", UIPageID.SnapPage) })
        {
            Scene.Run("press UIMainPage." + button);
            Assert.Equal(page, Page);
            Scene.Run("back");
            Assert.Equal(UIPageID.MainPage, Page);
        }
        Scene.Show("back", "2");
        Scene.Run("wait 0.2", "press UIMainPage.OnPressLoud", "press UIMainPage.OnPressWalk");
        Assert.Equal("walk", animator.lastTrigger);
        Scene.Run("press UIMainPage.OnPressBack");
        Assert.Equal(UIPageID.ScanPage, Page);
    }

    [Fact]
    public void IntroPage_PlaysPausesSeeksAndStopsOnBack()
    {
        var model = Scene.MainPage();
        var intro = ArSceneController.Inst.player;
        Scene.Run("press UIMainPage.OnPressELRERIX");
        var pro = Scene.Active<UIProPage>().Single();
        Assert.False(ArSceneController.Inst.playerBg.isPlaying);
        Assert.Same(model.introAudio, intro.clip);
        Assert.True(intro.isPlaying);
        Assert.InRange(intro.time, 0f, 0.1f);

        Scene.Run("wait 1.5");
        // The slider reads play time over 40 s: 1.5 s is 0.0375, and the bound 1.2/40 = 0.03 lets
        // the clip run up to 0.3 s behind.
        Assert.InRange(pro.progress.value, 1.2f / 40, 1.5f / 40);

        Scene.Run("press UIProPage.OnPressIntroPlay true");
        Assert.False(intro.isPlaying);
        Assert.True(pro.btnIntroPlaying.activeSelf);
        Assert.False(pro.btnIntroPaused.activeSelf);
        Scene.Run("press UIProPage.OnPressIntroPlay false");
        Assert.True(intro.isPlaying);
        Assert.False(pro.btnIntroPlaying.activeSelf);

        // Moving the slider to 0.5 and releasing seeks to 0.5 × 40 = 20 s and resumes play.
        Scene.Run("press UIProPage.OnPressDownSlider", "press UIProPage.OnValueChanged 0.5", "press UIProPage.OnPressUpSlider");
        Assert.InRange(intro.time, 20f, 20.1f);
        Assert.True(intro.isPlaying);

        Scene.Run("back");
        Assert.False(intro.isPlaying);

        Scene.Show("back", "2");
        Scene.Run("wait 0.2", "press UIMainPage.OnPressELRERIX");
        Assert.Equal(UIPageID.ProPage, Page);
    }

    [Fact]
    public void HelpPage_TurnsTouchInputOffUntilBack()
    {
        var model = Scene.MainPage();
        // On the help page a 64-pixel drag leaves the model at x = 0, because touch input is off
        // until back.
        Scene.Run("press UIMainPage.OnPressHelp", "drag 64 0");
        Assert.False(ArSceneController.Inst.inputModel.enabled);
        Assert.Equal(0, model.transform.position.x);
        Scene.Run("back");
        Assert.True(ArSceneController.Inst.inputModel.enabled);
    }

    [Fact]
    public void SnapPage_StopsTheRoarFlipsTheCameraAndSnaps()
    {
        var model = Scene.MainPage();
        Scene.Run("press UIMainPage.OnPressLoud", "press UIMainPage.OnPressSnap");
        Assert.False(model.GetComponent<AudioSource>().isPlaying);
        Scene.Run("press UISnapPage.OnPressCameraFlip");
        Assert.Equal(CamPos.FrontFace, ARControllerFact.Ins.GetCameraPos());
        Scene.Run("press UISnapPage.OnPressCameraFlip");
        Assert.Equal(CamPos.BackFace, ARControllerFact.Ins.GetCameraPos());

        // After Stop, a flip leaves the camera side Unknown.
        ARControllerFact.Ins.Stop();
        Scene.Run("press UISnapPage.OnPressCameraFlip");
        Assert.Equal(CamPos.Unknown, ARControllerFact.Ins.GetCameraPos());

        Scene.Run("press UISnapPage.OnPressSnap");
        Assert.Equal(UIPageID.SnapOverPage, Page);
    }

    [Fact]
    public void Photo_IsSavedSharedAndSentToTheGallery()
    {
        Scene.MainPage();
        // One second back, so a file time rounded down still counts as this test's photo.
        var start = DateTime.Now.AddSeconds(-1);
        Scene.Run("press UIMainPage.OnPressSnap", "press UISnapPage.OnPressSnap", "wait 0.4");
        var photo = new DirectoryInfo("/sdcard/DCIM/ARphoto").GetFiles().OrderBy(f => f.LastWriteTime).Last();
        Assert.True(photo.LastWriteTime >= start);
        var picture = App.LoadPicture(photo.FullName);
        Assert.Equal((Screen.width, Screen.height), (picture.width, picture.height));

        var over = Scene.Active<UISnapOverPage>().Single();
        // The first share press shows all the share buttons; the second hides them all.
        Scene.Run("press UISnapOverPage.OnPressShare");
        Assert.All(over.buttons, b => Assert.True(b.activeSelf));
        Scene.Run("press UISnapOverPage.OnPressShare");
        Assert.All(over.buttons, b => Assert.False(b.activeSelf));
        Assert.Contains("tip \"请先安装微信\"", Scene.Run("press UISnapOverPage.OnPressGroups"));
        Assert.Contains("tip \"请先安装QQ\"", Scene.Run("press UISnapOverPage.OnPressQQZone"));

        // AndroidJavaClass here logs each static call through Debug.Log to the console, so saving
        // must print updatePics with the photo's full path.
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        Scene.Run("press UISnapOverPage.OnPressSave");
        Console.SetOut(stdout);
        Assert.Contains("com.tq.pic.Helper.updatePics(" + photo.FullName + ")", log.ToString());

        Scene.Run("back");
        Assert.Equal(UIPageID.SnapPage, Page);
        var first = over.rtex;
        Scene.Run("press UISnapPage.OnPressSnap");
        Assert.True(first == null);
    }

    [Fact]
    public void Gestures_MoveAndScaleTheModel_ButNotFromOverUI()
    {
        var model = Scene.MainPage();
        FlipType.typei = 0;
        // With FlipType.typei at 0, a drag of (64, 32) pixels moves the model by (0.1, 0.05), 640
        // pixels to a unit on both axes.
        Scene.Run("drag 64 32");
        Assert.Equal((0.1f, 0.05f), (model.transform.position.x, model.transform.position.y));
        Scene.Run("pinch 200");
        float scale = model.transform.localScale.x;
        Assert.True(scale > 1.5f);
        Scene.Run("twodrag 100 0");
        Assert.Equal(scale, model.transform.localScale.x);

        // Over UI, neither a drag nor a pinch reaches the model: x stays 0.1 and the scale is
        // unchanged.
        EventSystem.pointerOverUI = true;
        Scene.Run("drag 64 32", "pinch 200");
        Assert.Equal(0.1f, model.transform.position.x);
        Assert.Equal(scale, model.transform.localScale.x);
    }

    [Fact]
    public void BackKey_GoesToThePageOnScreen_ScanPageHasNone()
    {
        Scene.MainPage();
        Scene.Run("back");
        Assert.Equal(UIPageID.ScanPage, Page);
        Scene.Run("back");
        Assert.Equal(UIPageID.ScanPage, Page);
    }

    [Fact]
    public void ArController_TracksFlipsAndManagesModels()
    {
        Scene.Play("wait 4.5");
        var ar = ARControllerFact.Ins;
        uint found = 0, lost = 0;
        // The handlers receive the target's id, 1 here, both when it is found and when it is lost.
        ar.OnFound(id => found = id);
        ar.OnLost(id => lost = id);
        Scene.Show("back", "1");
        Scene.Run("wait 0.1");
        Assert.Equal(1u, found);
        var model = (GameObject)ar.GetObject(9999);
        Assert.Same(model, ar.GetObject(1));
        Assert.Null(ar.GetObject(2));
        Scene.Run("camera back none");
        Assert.Equal(1u, lost);

        ar.Stop();
        Assert.Equal(CamPos.Unknown, ar.GetCameraPos());
        ar.FlipCamera(CamPos.FrontFace);
        Assert.Equal(CamPos.FrontFace, ar.GetCameraPos());
        found = 0;
        Scene.Show("front", "1");
        Scene.Run("wait 0.1");
        Assert.Equal(1u, found);

        // RemoveObject destroys the model, which then reads as null through the engine's ==, and
        // asking for id 1 gives a model again.
        ar.RemoveObject();
        Assert.True(model == null);
        model = (GameObject)ar.GetObject(1);
        Assert.NotNull(model);

        // After Destroy, Init and Start, 0.1 s passes without the earlier OnFound handler being
        // called.
        ar.Destroy();
        Assert.Equal(CamPos.Unknown, ar.GetCameraPos());
        Assert.True(model == null);
        found = 0;
        ar.Init();
        ar.Start();
        Scene.Run("wait 0.1");
        Assert.Equal(0u, found);
    }
}
