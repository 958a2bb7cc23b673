using System.Collections;
using UnityEngine;

/// <summary>
/// The AR scene's root, beside InputModule and UIMgr: starts the AR controller, shows the found
/// symbol's model, keeps klStatus and hands the back key to the page on screen.
/// </summary>
public class ArSceneController : MonoBehaviour
{
    public static ArSceneController Inst;

    /// <summary>
    /// Camera side and found/lost of the model, read by AnimationEventHandler to move it.
    /// </summary>
    public static KONGLONG_STATUS klStatus = KONGLONG_STATUS.BACK_LOST;

    static bool found = false;
    static GameObject currentScene;

    public InputModule inputModel;
    public AudioSource player;    //介绍音频
    public AudioSource playerBg;  //背景音乐

    void Awake()
    {
        Inst = this;
        inputModel = GetComponent<InputModule>();
        found = false;
        UpdateKongLongStatus();
    }

    void Start()
    {
        ARControllerFact.Ins.Init();
        ARControllerFact.Ins.OnFound(OnFound);
        ARControllerFact.Ins.OnLost(OnLost);
        if (null != UIMgr.inst)
        {
            UIMgr.inst.SwitchPage(UIPageID.ScanPage);
        }
    }

    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }
        // Pages without a BackHandle (the scan page) ignore the back key.
        if (null != UIMgr.inst)
        {
            if (UIMgr.inst.curPage is BackHandle)
            {
                UIMgr.inst.PressBack();
            }
        }
        else if (null != currentScene)
        {
            var handle = currentScene.GetComponent<BackHandle>();
            if (null != handle)
            {
                handle.OnPressBack();
            }
        }
    }

    void OnDestroy()
    {
        ARControllerFact.Ins.Destroy();
        UIMgr.Shutdown();
    }

    /// <summary>
    /// The model of that symbol (9999: the last found), or null when it has none.
    /// </summary>
    public KonglongBehaviorHandler GetBehaviorHandler(uint symbolId)
    {
        var obj = ARControllerFact.Ins.GetObject(symbolId) as GameObject;
        return null != obj ? obj.GetComponent<KonglongBehaviorHandler>() : null;
    }

    public static void UpdateKongLongStatus()
    {
        if (ARControllerFact.Ins.GetCameraPos() == CamPos.FrontFace)
        {
            klStatus = found ? KONGLONG_STATUS.FRONT_FOUND : KONGLONG_STATUS.FRONT_LOST;
        }
        else
        {
            klStatus = found ? KONGLONG_STATUS.BACK_FOUND : KONGLONG_STATUS.BACK_LOST;
        }
    }

    /// <summary>
    /// Records the canvas on screen, which gets the back key when there is no UIMgr.
    /// </summary>
    public static void SetCurrentScene(GameObject scene)
    {
        currentScene = scene;
    }

    void OnFound(uint symbolId)
    {
        var handler = GetBehaviorHandler(symbolId);
        if (null == handler)
        {
            return;
        }
        found = true;
        UpdateKongLongStatus();
        handler.Show(true);
        if (UIMgr.inst.curPage.id == UIPageID.ScanPage)
        {
            StartCoroutine(OpenMainPage());
        }
    }

    // The model's Start runs on the frame after it is shown, so the main page opens then.
    IEnumerator OpenMainPage()
    {
        yield return null;
        if (UIMgr.inst.curPage.id == UIPageID.ScanPage)
        {
            UIMgr.inst.SwitchPage(UIPageID.MainPage);
        }
    }

    // The model stays where it is when its symbol is lost.
    void OnLost(uint symbolId)
    {
        if (null == GetBehaviorHandler(symbolId))
        {
            return;
        }
        found = false;
        UpdateKongLongStatus();
    }
}
