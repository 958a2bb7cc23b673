using System;

/// <summary>
/// 定义IARController的抽象接口
/// </summary>
public abstract class IARController
{
    /// <summary>
    /// 初始化系统
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// 销毁系统
    /// </summary>
    public abstract void Destroy();

    /// <summary>
    /// 启动相机开始获取数据
    /// </summary>
    public abstract void Start();

    /// <summary>
    /// 停止相机
    /// </summary>
    public abstract void Stop();

    /// <summary>
    /// 翻转相机
    /// </summary>
    public abstract void FlipCamera(CamPos pos);

    /// <summary>
    /// 获取相机位置
    /// </summary>
    public abstract CamPos GetCameraPos();

    /// <summary>
    /// 添加Symbol找到时的回调
    /// </summary>
    public abstract void OnFound(Action<uint> onFoundCB);

    /// <summary>
    /// 添加Symbol丢失时的回调
    /// </summary>
    public abstract void OnLost(Action<uint> onLostCB);

    /// <summary>
    /// 传入symbolId实例化对应模型
    /// </summary>
    public abstract object GetObject(uint symbolId);

    /// <summary>
    /// 传入symbolId可以删除任意symbol,如果symbolId = 9999，则删除目前状态跟踪中的symbol对应的object
    /// </summary>
    public abstract void RemoveObject(uint symbolId = 9999);
}

/// <summary>
/// Lazy single-instance factory: the first read of Ins creates an ARCtrlWithArcolib, and every
/// later read returns that same object.
/// </summary>
public class ARControllerFact
{
    static IARController _instance;
    public static IARController Ins
    {
        get
        {
            // Nothing in this class ever clears _instance, so calling Destroy on the controller
            // does not make the next Ins build a new one.
            if (_instance == null)
            {
                _instance = new ARCtrlWithArcolib();
            }
            return _instance;
        }
    }
}
