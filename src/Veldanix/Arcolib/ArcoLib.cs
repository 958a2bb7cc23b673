using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;


namespace Veldanix.Arcolib
{
	/// <summary>
	/// Members are bit flags and can be combined; bit 0 is never used.
	/// </summary>
	[Flags]
	public enum BarcodeType {
		ArUco   = (1 << 1), // 0x02
		QrCode  = (1 << 2), // 0x04
		/// <summary>
		/// Holds both bits so a single value can ask for ArUco and QR codes together.
		/// </summary>
		ArUcoAndQrCode = (ArUco | QrCode) // 0x06
	}

	public enum TrackingState
	{
		/// The symbol is not being tracked and no recent tracking information is available
		Idle,
		/// The symbol is not tracked, but it is currently detected after a lost state.
		Detected,
		/// The symbol is actively being tracked.
		Tracked
	}


	/// <summary>
	/// Base interface for AR symbol.
	/// </summary>
	public interface ISymbol {
		uint id { get; }
		Matrix4x4 transformMatrix { get; }
		TrackingState trackingState { get; }
	}

	public interface ISymbolFrame<SymbolType> : IEnumerable<SymbolType> {
		/// <summary>
		/// The index should stay below SYMBOL_FRAME_MAX_SYMBOLS.
		/// </summary>
		SymbolType this [int index] { get; }
	}

	public static class Config
	{
		/// <summary>
		/// The largest number of symbols one frame can hold; the barcode sample asks for this many.
		/// </summary>
		public const int SYMBOL_FRAME_MAX_SYMBOLS = 10;
		public const string libraryPath = "arco";
		public const CallingConvention callConvention = CallingConvention.Cdecl;
	}
}
