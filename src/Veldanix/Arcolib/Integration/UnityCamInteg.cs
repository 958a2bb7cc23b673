/*
 * Declares integration types: event phases as bit flags, a handler interface with one callback per
 * phase, an input-ready delegate, input source kinds and video modes.
 */
using System;
using UnityEngine;

namespace Veldanix.Arcolib.Integration
{
	/// <summary>
	/// Each phase is its own bit, so phases can combine, e.g. Found | Lost = 5.
	/// </summary>
	[Flags]
	public enum EventPhase {
		Found = (1 << 0),
		Updated = (1 << 1),
		Lost = (1 << 2),
	}

	public interface TrackerEventHandler<SymbolType>
	{
		void OnSymbolFound (SymbolType symb);
		void OnSymbolUpdated (SymbolType symb);
		void OnSymbolLost (SymbolType symb);
	}

	public delegate void OnInputReady (InputSource input, DeviceCalibration calibration);

	public enum InputSourceType
	{
		WebcamTextureInput = 0,
		NativeCameraInput = 1
	}

	public enum VideoMode {
		CustomResolution,
		Resolution_640x480_30fps,
		Resolution_960x720_30fps,
		Resolution_1280x720_30fps,
		Resolution_1920x1080_30fps
	}
}
