/*
 * Declares the camera and image enums the library uses: pixel formats, camera side, torch,
 * exposure, focus, white balance and flip modes.
 */
using UnityEngine;


namespace Veldanix.Arcolib
{
	public enum PixelsFormat {
		Invalid = 0,
		BGR24 = 1,
		RGB24 = 2,
		BGRA32 = 3,
		RGBA32 = 4,
		Grayscale = 5
	}

	public enum CameraPosition {
		BackFace = 0,
		FrontFace = 1,
		/// <summary>
		/// Unspecified jumps to 32 rather than 2, the same value ExposureMode and WhiteBalanceMode
		/// use.
		/// </summary>
		Unspecified = 32
	}

	public enum TorchMode {
		Off = 0,
		On = 1,
		Auto = 2
	}

	public enum ExposureMode {
		Locked = 0,
		Auto = 1,
		ContinuousAuto = 2,
		Unspecified = 32
	}

	public enum FocusMode {
		Locked = 0,
		Auto = 1,
		ContinuousAuto = 2,
		Macro = 3
	}

	public enum WhiteBalanceMode {
		Locked = 0,
		Auto = 1,
		ContinuousAuto = 2,
		Unspecified = 32
	}

	public enum ImageFlipMode {
		None = 0,
		Horizontal = 1,
		Vertical = 2,
		/// <summary>
		/// Both equals Horizontal plus Vertical numerically, though this enum has no Flags
		/// attribute.
		/// </summary>
		Both = 3
	}

}
