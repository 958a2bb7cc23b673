/*
 * Global flags. typei selects how AnimationEventHandler maps drags to movement.
 */
using UnityEngine;

public class FlipType  {

	public static bool type = true;

	public static int typei = 0;
}
