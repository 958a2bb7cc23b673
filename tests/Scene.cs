using System.Linq;
using UnityEngine;
using Xunit;
using ZXing;
using Object = UnityEngine.Object;

// The engine stand-in is one world: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the app that player/ builds, and makes the pictures put before its cameras.</summary>
static class Scene
{
    public static string Play(params string[] commands)
    {
        App.Start();
        return Run(commands);
    }

    public static string Run(params string[] commands)
    {
        string screen = null;
        foreach (var command in commands) screen = App.Run(command);
        return screen;
    }

    /// <summary>From the start to the main page, the QR code 1 before the back camera; its model.</summary>
    public static KonglongBehaviorHandler MainPage()
    {
        Play("wait 4.5");
        Show("back", "1");
        Run("wait 0.2");
        Assert.Equal(UIPageID.MainPage, UIMgr.inst.curPage.id);
        return ArSceneController.Inst.GetBehaviorHandler(9999);
    }

    public static void Show(string camera, params string[] codes) => WebCamTexture.pictures[camera] = Qr(codes);

    /// <summary>A picture of QR codes side by side, made with ZXing's writer.</summary>
    public static Texture2D Qr(params string[] texts)
    {
        const int size = 150;
        var writer = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = { Width = size, Height = size } };
        var picture = new Texture2D(size * texts.Length, size);
        var pixels = picture.GetPixels32();
        for (int n = 0; n < texts.Length; n++)
        {
            var code = writer.Write(texts[n]).Pixels;
            for (int i = 0; i < size * size; i++)
            {
                pixels[i / size * picture.width + n * size + i % size] = new Color32(code[4 * i + 2], code[4 * i + 1], code[4 * i], 255);
            }
        }
        picture.SetPixels32(pixels);
        return picture;
    }

    /// <summary>The active components of that type.</summary>
    public static T[] Active<T>() => Object.FindObjectsOfType(typeof(T), false).OfType<T>().ToArray();

    public static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
