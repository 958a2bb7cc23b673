/*
 * Declares app-wide enums for tracking status, camera side and UI pages, plus a back-press
 * callback interface.
 */
using UnityEngine;
using UnityEngine.UI;
using Veldanix.Arcolib;

public enum KONGLONG_STATUS
{
	BACK_FOUND,
	BACK_LOST,
	FRONT_FOUND,
	FRONT_LOST,
}

public enum CamPos
{
	BackFace = 0,
	FrontFace = 1,
	/// <summary>
	/// Value 2 here differs from CameraPosition.Unspecified, which is 32.
	/// </summary>
	Unknown = 2
}

public enum UIPageID
{
	ScanPage = 0,
	MainPage = 1,
	ProPage = 2,
	HelpPage = 3,
	SnapPage = 4,
	SnapOverPage = 5
}

public interface BackHandle
{
	void OnPressBack ();
}
