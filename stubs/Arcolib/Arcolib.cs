// Replacement for the missing classes of the Arcolib AR SDK (Veldanix.Arcolib), whose native core
// ("arco") can't be had. BarcodeTracker hands on to ZXing.Net and reads QR codes only: ArUco markers
// are not read, as no served package does it. FeaturesTracker is a plain stand-in for natural-feature
// tracking: a trained picture is found when the frame, scaled down to a small grey grid, differs from
// it in under a set share of the grid's cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZXing;

namespace Veldanix.Arcolib
{
    /// <summary>Nothing here reads a calibration: no symbol's pose is estimated.</summary>
    public class DeviceCalibration
    {
        public DeviceCalibration(int width, int height, float correctionAngle, float correctionRatio) { }
    }

    public class TrackerOptions
    {
        public readonly int maxSymbols;

        /// <summary>The size ratio is not used: ZXing finds codes of any size.</summary>
        public TrackerOptions(int maxSymbols, float sizeRatio)
        {
            this.maxSymbols = maxSymbols;
        }
    }

    /// <summary>A source of frames: its size and the current frame's pixels, rows from the top.</summary>
    public abstract class InputSource
    {
        public abstract int width { get; }
        public abstract int height { get; }
        public abstract Color32[] GetPixels();
    }

    public class Texture2DInput : InputSource
    {
        readonly Texture2D texture;
        public Texture2DInput(Texture2D texture) { this.texture = texture; }
        public override int width => texture.width;
        public override int height => texture.height;
        public override Color32[] GetPixels() => texture.GetPixels32();
    }

    /// <summary>The device camera facing the given side, opened and playing until Stop.</summary>
    public class WebcamTextureInput : InputSource
    {
        readonly WebCamTexture camera;

        public WebcamTextureInput(CameraPosition position)
        {
            var device = WebCamTexture.devices.First(d => d.isFrontFacing == (position == CameraPosition.FrontFace));
            camera = new WebCamTexture(device.name);
            camera.Play();
        }

        public override int width => camera.width;
        public override int height => camera.height;
        public override Color32[] GetPixels() => camera.GetPixels32();
        public void Stop() => camera.Stop();
    }

    public class Symbol : ISymbol
    {
        public Symbol(uint id) { this.id = id; }
        public uint id { get; }
        public Matrix4x4 transformMatrix => default;
        public TrackingState trackingState => TrackingState.Tracked;
    }

    public class BarcodeSymbol : Symbol
    {
        public BarcodeSymbol(uint id) : base(id) { }
    }

    public class FeaturesSymbol : Symbol
    {
        public FeaturesSymbol(uint id) : base(id) { }
    }

    public class SymbolFrame<SymbolType> : ISymbolFrame<SymbolType>
    {
        internal readonly List<SymbolType> symbols = new List<SymbolType>();
        public int symbolCount => symbols.Count;
        public SymbolType this[int index] => symbols[index];
        public IEnumerator<SymbolType> GetEnumerator() => symbols.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BarcodeSymbolFrame : SymbolFrame<BarcodeSymbol> { }

    public class FeaturesSymbolFrame : SymbolFrame<FeaturesSymbol> { }

    public abstract class Tracker<SymbolType, FrameType> where FrameType : SymbolFrame<SymbolType>
    {
        protected readonly TrackerOptions options;
        public InputSource input;
        bool running;

        protected Tracker(DeviceCalibration calibration, TrackerOptions options)
        {
            this.options = options;
        }

        public static implicit operator bool(Tracker<SymbolType, FrameType> tracker) => tracker != null;

        public void Start() => running = true;
        public void Stop() => running = false;

        /// <summary>Puts the symbols of the input's current frame into result, at most maxSymbols;
        /// false while stopped or without input.</summary>
        public bool QueryFrame(ref FrameType result)
        {
            if (!running || input == null) return false;
            result.symbols.Clear();
            result.symbols.AddRange(Find(input).Take(options.maxSymbols));
            return true;
        }

        protected abstract IEnumerable<SymbolType> Find(InputSource frame);
    }

    /// <summary>The symbols are the frame's QR codes whose text is a whole number: that number is the id.</summary>
    public class BarcodeTracker : Tracker<BarcodeSymbol, BarcodeSymbolFrame>
    {
        readonly BarcodeReaderGeneric reader = new BarcodeReaderGeneric
        {
            Options = { PossibleFormats = new[] { BarcodeFormat.QR_CODE }, TryHarder = true }
        };

        public BarcodeTracker(DeviceCalibration calibration, TrackerOptions options) : base(calibration, options) { }

        protected override IEnumerable<BarcodeSymbol> Find(InputSource frame)
        {
            var rgba = frame.GetPixels().SelectMany(p => new[] { p.r, p.g, p.b, p.a }).ToArray();
            var codes = reader.DecodeMultiple(new RGBLuminanceSource(rgba, frame.width, frame.height, RGBLuminanceSource.BitmapFormat.RGBA32));
            var ids = new SortedSet<uint>();
            foreach (var code in codes ?? new Result[0])
            {
                if (uint.TryParse(code.Text, out uint id)) ids.Add(id);
            }
            return ids.Select(id => new BarcodeSymbol(id));
        }
    }

    /// <summary>A trained picture, read from a PNG, as a grid of grey levels.</summary>
    public class FeaturesModel
    {
        const int GridSize = 16;
        internal float[] grid;

        public void Read(TextAsset data)
        {
            var picture = new Texture2D(0, 0);
            picture.LoadImage(data.bytes);
            grid = Grid(picture.GetPixels32(), picture.width, picture.height);
        }

        internal static float[] Grid(Color32[] pixels, int width, int height)
        {
            var sum = new float[GridSize * GridSize];
            var count = new int[sum.Length];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int cell = y * GridSize / height * GridSize + x * GridSize / width;
                    var p = pixels[y * width + x];
                    sum[cell] += (p.r + p.g + p.b) / (3f * 255);
                    count[cell]++;
                }
            }
            return sum.Select((s, i) => s / Math.Max(1, count[i])).ToArray();
        }
    }

    /// <summary>Symbols are the trained pictures, numbered from 0 in training order.</summary>
    public class FeaturesTracker : Tracker<FeaturesSymbol, FeaturesSymbolFrame>
    {
        /// <summary>A cell differs when its grey levels, from 0 to 1, are further apart than this.</summary>
        const float CellDifference = 0.2f;
        /// <summary>A picture counts as found while under this share of the cells differ.</summary>
        const float MaxShare = 0.02f;
        readonly List<FeaturesModel> models = new List<FeaturesModel>();

        public FeaturesTracker(DeviceCalibration calibration, TrackerOptions options) : base(calibration, options) { }

        public void AppendTrainingData(FeaturesModel model) => models.Add(model);

        protected override IEnumerable<FeaturesSymbol> Find(InputSource frame)
        {
            var grid = FeaturesModel.Grid(frame.GetPixels(), frame.width, frame.height);
            for (int i = 0; i < models.Count; i++)
            {
                if (grid.Zip(models[i].grid, (a, b) => Math.Abs(a - b) > CellDifference).Count(d => d) < MaxShare * grid.Length)
                    yield return new FeaturesSymbol((uint)i);
            }
        }
    }
}
