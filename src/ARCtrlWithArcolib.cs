using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Veldanix.Arcolib;
using ixvavel;

/// <summary>
/// IARController on Arcolib: the camera facing the chosen side and a BarcodeTracker, queried each
/// frame by a coroutine while started. A symbol that appears fires OnFound, one that goes fires OnLost.
/// </summary>
public class ARCtrlWithArcolib : IARController
{
    /// <summary>
    /// The symbolId that stands for the last found symbol.
    /// </summary>
    const uint LastFound = 9999;

    BarcodeTracker tracker;
    WebcamTextureInput input;
    CamPos camPos = CamPos.BackFace;
    uint lastFound = LastFound;
    readonly HashSet<uint> tracked = new HashSet<uint>();
    readonly Dictionary<uint, GameObject> objects = new Dictionary<uint, GameObject>();
    Action<uint> onFound;
    Action<uint> onLost;

    /// <summary>
    /// A new tracker, on the back camera.
    /// </summary>
    public override void Init()
    {
        camPos = CamPos.BackFace;
        var calibration = new DeviceCalibration(Screen.width, Screen.height, 0.0f, 0.0f);
        tracker = new BarcodeTracker(calibration, new TrackerOptions(Config.SYMBOL_FRAME_MAX_SYMBOLS, 100));
    }

    public override void Destroy()
    {
        Stop();
        foreach (var id in objects.Keys.ToList())
        {
            RemoveObject(id);
        }
        onFound = null;
        onLost = null;
        lastFound = LastFound;
    }

    /// <summary>
    /// Opens the camera and tracks from nothing, so a symbol in view is found again.
    /// </summary>
    public override void Start()
    {
        Stop();
        input = new WebcamTextureInput((CameraPosition)camPos);
        tracker.input = input;
        tracker.Start();
        tracked.Clear();
        RunCoroutine.Run(Track(input));
    }

    public override void Stop()
    {
        if (null == input)
        {
            return;
        }
        tracker.Stop();
        input.Stop();
        input = null;
    }

    public override void FlipCamera(CamPos pos)
    {
        camPos = pos;
        Start();
    }

    public override CamPos GetCameraPos()
    {
        return null == input ? CamPos.Unknown : camPos;
    }

    public override void OnFound(Action<uint> onFoundCB)
    {
        onFound += onFoundCB;
    }

    public override void OnLost(Action<uint> onLostCB)
    {
        onLost += onLostCB;
    }

    /// <summary>
    /// The model of symbolId, instantiated once from the prefab konglong&lt;symbolId&gt;; null when
    /// there is no such prefab.
    /// </summary>
    public override object GetObject(uint symbolId)
    {
        if (LastFound == symbolId)
        {
            symbolId = lastFound;
        }
        GameObject obj;
        if (objects.TryGetValue(symbolId, out obj) && null != obj)
        {
            return obj;
        }
        var prefab = LastFound == symbolId ? null : Resources.Load<GameObject>("konglong" + symbolId);
        if (null == prefab)
        {
            return null;
        }
        return objects[symbolId] = GameObject.Instantiate(prefab);
    }

    public override void RemoveObject(uint symbolId = LastFound)
    {
        if (LastFound == symbolId)
        {
            symbolId = lastFound;
        }
        GameObject obj;
        if (objects.TryGetValue(symbolId, out obj))
        {
            objects.Remove(symbolId);
            GameObject.Destroy(obj);
        }
    }

    IEnumerator Track(WebcamTextureInput source)
    {
        var frame = new BarcodeSymbolFrame();
        while (input == source)
        {
            if (tracker.QueryFrame(ref frame))
            {
                var seen = new HashSet<uint>(frame.Select(symbol => symbol.id));
                foreach (var id in seen.Where(id => tracked.Add(id)).ToList())
                {
                    lastFound = id;
                    if (null != onFound) onFound(id);
                }
                foreach (var id in tracked.Except(seen).ToList())
                {
                    tracked.Remove(id);
                    if (null != onLost) onLost(id);
                }
            }
            yield return null;
        }
    }
}
