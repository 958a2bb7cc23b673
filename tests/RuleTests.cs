/*
 * Checks the rules on the started app, reading results from the static UIMgr.inst and
 * ArSceneController singletons. The theories set the static klStatus and FlipType.typei before
 * each call.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, on the scene that player/ builds.</summary>
public class RuleTests
{
    [Fact]
    public void Splash_OnANarrowScreenWithoutArScene_ShowsTheIPadBackgroundAndLoadsArscene()
    {
        App.Start();
        EngineLoop.Reset();
        Resources.prefabs["konglong1"] = App.BuildModel();
        Resources.prefabs["arscene"] = App.BuildArScene();
        // A 1024 by 768 screen is 4:3, the narrow case that selects the iPad background.
        Screen.width = 1024;
        Screen.height = 768;
        var loading = App.BuildSplash(null).GetComponent<LoadingCtroller>();
        App.Run("wait 0.1");
        Assert.True(loading.image_bg_iPad.gameObject.activeSelf);
        Assert.False(loading.image_bg_iPhone.gameObject.activeSelf);
        // After 3.1 s more, the arscene prefab registered above has been instantiated, hence the
        // "(Clone)" name.
        App.Run("wait 3.1");
        Assert.Equal("ArScene(Clone)", ArSceneController.Inst.gameObject.name);
        Assert.True(ArSceneController.Inst.gameObject.activeSelf);
        Assert.Equal(UIPageID.ScanPage, UIMgr.inst.curPage.id);
    }

    /// <summary>
    /// x and y are the signs applied to the move (0.1, 0.2). FRONT_LOST with typei 0 flips both,
    /// BACK_LOST 1 and FRONT_FOUND 2 flip x only, and BACK_FOUND 3 does not move at all.
    /// </summary>
    [Theory]
    [InlineData(KONGLONG_STATUS.BACK_FOUND, 0, 1, 1)]
    [InlineData(KONGLONG_STATUS.BACK_LOST, 1, -1, 1)]
    [InlineData(KONGLONG_STATUS.FRONT_FOUND, 2, -1, 1)]
    [InlineData(KONGLONG_STATUS.FRONT_LOST, 0, -1, -1)]
    [InlineData(KONGLONG_STATUS.FRONT_LOST, 1, 1, 1)]
    [InlineData(KONGLONG_STATUS.FRONT_LOST, 2, 1, 1)]
    [InlineData(KONGLONG_STATUS.BACK_FOUND, 3, 0, 0)]
    public void OneFingerMove_FollowsKlStatusAndFlipType(KONGLONG_STATUS status, int typei, int x, int y)
    {
        var model = Scene.MainPage().GetComponent<AnimationEventHandler>();
        ArSceneController.klStatus = status;
        FlipType.typei = typei;
        model.OnSingleMove(new Vector2(0.1f, 0.2f));
        Assert.Equal(new Vector3(0.1f * x, 0.2f * y, 0).ToString(), model.transform.localPosition.ToString());
    }

    /// <summary>
    /// A pinch adds five times its value, so 2.9 plus 0.1 gives 3.4. The limit is checked on the
    /// current scale: 0.45 won't shrink and 3.1 won't grow, yet 2.9 may grow past 3.1.
    /// </summary>
    [Theory]
    [InlineData(0.45f, -0.1f, 0.45f)]
    [InlineData(3.1f, 0.1f, 3.1f)]
    [InlineData(2.9f, 0.1f, 3.4f)]
    [InlineData(0.45f, 0.1f, 0.95f)]
    public void Pinch_StopsPastItsLimits(float scale, float pinch, float expected)
    {
        var model = Scene.MainPage().GetComponent<AnimationEventHandler>();
        model.transform.localScale = new Vector3(scale, scale, scale);
        model.OnDoublePinch(pinch);
        Assert.Equal(expected, model.transform.localScale.x, 3);
    }

    [Fact]
    public void SwitchingToAnUnknownPage_ClosesTheOldOneAndKeepsItCurrent()
    {
        Scene.MainPage();
        var main = UIMgr.inst.curPage;
        // Page id 42 has no page, so the old page is hidden yet stays curPage.
        UIMgr.inst.SwitchPage((UIPageID)42);
        Assert.Same(main, UIMgr.inst.curPage);
        Assert.False(main.gameObject.activeSelf);
    }

    [Fact]
    public void IntroSlider_SeeksOnlyWhileHeld()
    {
        Scene.MainPage();
        Scene.Run("press UIMainPage.OnPressELRERIX", "wait 1");
        var intro = ArSceneController.Inst.player;
        float time = intro.time;
        Scene.Run("press UIProPage.OnValueChanged 0.5");
        Assert.InRange(intro.time, time, time + 0.1f);
        // Once the slider is held, the value 0.25 seeks to 10 s and the intro stays paused.
        Scene.Run("press UIProPage.OnPressDownSlider", "press UIProPage.OnValueChanged 0.25");
        Assert.Equal(10f, intro.time);
        Assert.False(intro.isPlaying);
    }
}
