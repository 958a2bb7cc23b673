using UnityEngine;
using UnityEngine.UI;

public class UIProPage : UIPage,BackHandle 
{
    public GameObject btnIntroPlaying = null;
    public GameObject btnIntroPaused = null;
    public Slider    progress = null;
    public GameObject bgImg = null;

    /// <summary>
    /// Frame counter for UpdateSound; the progress bar is refreshed only every 20th frame.
    /// </summary>
    int indexs = 0;
    bool isPressed = false;

    /// <summary>
    /// Shared AudioSource from the scene controller, taken in OnOpen. The intro clip is loaded into
    /// it.
    /// </summary>
    AudioSource player = null;
    /// <summary>
    /// Set by the play/pause button and cleared when the page opens, as the intro starts again. A
    /// slider drag resumes playback afterwards only if the user had not paused.
    /// </summary>
    bool playerPaused = false;

    public UIProPage()
        :base(UIPageID.ProPage)
    {

    }
    public override void OnOpen()
    {
        base.OnOpen();
             
        player = ArSceneController.Inst.player;

        ArSceneController.Inst.playerBg.Stop();
        var handler = ArSceneController.Inst.GetBehaviorHandler(9999);
        if(handler)
        {
            handler.StopAnimLoud();
            handler.PlayInfoAudio(player);
        }

        // Opens in the playing state. OnPressIntroPlay keeps the two buttons in opposite states.
        playerPaused = false;
        btnIntroPlaying.SetActive(false);
        btnIntroPaused.SetActive(true);

        if(bgImg)
        {
            bgImg.SetActive(true);
        }
    }
    public override void OnClose()
    {
        base.OnClose();
        ArSceneController.Inst.player.Stop();
    }

    public void OnPressBack()
    {
        UIMgr.inst.SwitchPage(UIPageID.MainPage);
    }

    public void OnValueChanged(float value)
    {
        if (isPressed)
        {
            // Seeks only during a drag, so the progress.value writes from UpdateSound do not move
            // playback. Example: 0.25 on a 40 s clip seeks to 10 s.
            ArSceneController.Inst.player.time = ArSceneController.Inst.player.clip.length *value;
        }
    }

    public void OnPressDownSlider()
    {
        isPressed = true;
        if (!playerPaused)
        {
            // Playback is held during the drag so it does not run on past the chosen seek point.
            player.Pause();
        }
    }

    public void OnPressUpSlider()
    {
        isPressed = false;
        if (!playerPaused)
        {
            player.Play();
        }
    }

    public void OnPressIntroPlay(bool pause)
    {
        if(null != player)
        {
            // pause=true only pauses a playing source and pause=false only resumes a stopped one.
            // Other combinations just refresh the buttons.
            if (player.isPlaying&& pause)
            {
                player.Pause();
                playerPaused = true;
            }
            else if(!player.isPlaying && !pause)
            {
                player.Play();
                playerPaused = false;
            }
            btnIntroPlaying.SetActive(playerPaused);
            btnIntroPaused.SetActive(!playerPaused);
        }
    }

    void Update()
    {
        UpdateSound();
    }

    void UpdateSound()
    {
        if (isPressed)
        {
            return;
        }
        ++indexs;

        if (indexs < 20)
        {
            return;
        }
        indexs = 0;

        if (player.isPlaying)
        {
            // Fraction of the clip played, from 0 to 1, for the slider. For example, 15 s into a
            // 60 s clip gives 0.25.
            progress.value = player.time / player.clip.length;
        }
    }
}
