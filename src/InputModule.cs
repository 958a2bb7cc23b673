/*
 * Turns raw touches into three gesture events each frame. A single touch that begins over UI sets
 * a flag that blocks later drags and two-finger gestures; otherwise a moving finger raises
 * singleMove. With two touches, the frames after a touch begins collect spread change against
 * combined motion to lock the gesture as a pinch or a two-finger drag, which stays locked until
 * another touch begins. Deltas are divided by screen size, so handlers get resolution-independent
 * values.
 */
using UnityEngine;

/// <summary>
/// 支持单指拖拽操作,双指捏动缩放拖拽操作
/// </summary>
public class InputModule : MonoBehaviour
{
    public Camera cameraRay = null;
    
    GameObject objSelected = null;//选择的物体

    IGesture     gestureCurrent = null;//当前会话命令

    Vector2 screenSize = new Vector2();
    
    float pinchLast = 0;

    bool isSlider = false;


    int pinchType = 0;
    float d1 = 0;
    float d2 = 0;

    void Start()
    {       
        screenSize = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
    }

    void Update()
    {
        switch (Input.touchCount)
        {
            case 1:
                CheckOnetouch();
                break;
            case 2:
                CheckTwoTouch();
                break;
            // With no touches, or three or more, the selection and pinch baseline are dropped and
            // no event is raised.
            default:
                pinchLast = 0;
                objSelected = null;
                gestureCurrent = null;
                break;
        }

        if (objSelected != null && Input.touchCount > 0)
        {
            Debug.Log("konglong:touche:" + objSelected.name);
        }
    }

    void CheckOnetouch()
    {
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            GetSelectObject(touch.position);
        }
        else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
        {
            gestureCurrent = null;
        }
        else if (touch.phase == TouchPhase.Moved)
        {            
            // Skipped while the latest one-finger touch began over UI.
            if (!isSlider && null != singleMove)
            {
                singleMove(PixelToPercent(touch.deltaPosition));
            }
        }
    }

    void CheckTwoTouch()
    {
        Touch touch1 = Input.GetTouch(0);
        Touch touch2 = Input.GetTouch(1);
        if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
        {
            // A new finger resets the classification and takes the current finger distance as the
            // baseline for per-frame spread change.
            pinchType = 0;
            pinchLast = Vector2.Distance(touch2.position, touch1.position);
            d1 = 0;
            d2 = 0;
        }
        else if (touch1.phase == TouchPhase.Ended || touch1.phase == TouchPhase.Canceled ||
            touch2.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Canceled)
        {
            objSelected = null;
        }
        else
        {
            //UI时不响应
            if(!isSlider)
            {
                float touchDis = Vector2.Distance(touch2.position, touch1.position);
                if (pinchType == 0)
                {
                    // d1 weighs spread change by 20 and d2 weighs combined finger motion by 15; a
                    // 3 px spread with summed deltas of 2 px gives d1 = 60 and d2 = 30, which
                    // locks a pinch.
                    d1 += Mathf.Abs((touchDis - pinchLast)) * 20;
                    d2 += (touch2.deltaPosition + touch1.deltaPosition).magnitude * 15;
                    Debug.Log("CheckTwoTouch:" + d1.ToString("f6") + " " + d2.ToString("f6"));

                    // The type stays 0 and nothing is raised until motion is seen; the first
                    // nonzero frame decides, and a tie goes to the drag type 2.
                    if (d1 == 0 && d2 == 0)
                    { }
                    else
                    {
                        if (d1 > d2)
                        {
                            pinchType = 1;
                        }
                        else
                        {
                            pinchType = 2;
                        }
                    }
                }
                else if(pinchType == 1)
                {
                    if(null != doublePinch)
                    {
                        // Spread change for this frame over the screen diagonal; on a 1136x640
                        // display (diagonal about 1304), a 13 px spread gives about 0.01.
                        doublePinch((touchDis - pinchLast) / screenSize.magnitude);
                    }
                }
                else if(pinchType == 2)
                {
                    if(null != doubleMove)
                    {
                        doubleMove(PixelToPercent(touch2.deltaPosition + touch1.deltaPosition)*0.5f);
                    }
                }

                // Moving the baseline every frame keeps each pinch delta per frame rather than
                // since the gesture started.
                pinchLast = touchDis;
            }          
            
        }
    }
    //单手指对应单次移动增量位置
    public event OnSingleMove singleMove;

    //双手不移动且缩放对应单次移动增量位置
    public event OnDoublePinch doublePinch;

    //双手松开且同步移动，双对应移动增量偏移角度
    public event OnDoubleMove doubleMove;
    public delegate void OnSingleMove(Vector2 deltaMove);
    public delegate void OnDoublePinch(float deltaMove);
    public delegate void OnDoubleMove(Vector2 deltaMove);

    Vector2 PixelToPercent(Vector2 pos)
    {
        // Both axes are divided by screen height so they share one unit; on a 1136x640 display, a
        // (64, 32) px delta gives (0.1, 0.05).
        return new Vector2(pos.x / screenSize.y, pos.y / screenSize.y);
    }

    void GetSelectObject(Vector2 pos)
    {       
        // A touch over UI sets isSlider, and the flag stays set until the next one-finger touch
        // begins.
        if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
        {
            isSlider = true;
            Debug.Log("GetSelectObject ui");
        }
        else
        {
            isSlider = false;
            Debug.Log("GetSelectObject nothing");
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        gestureCurrent = null;
    }
}
