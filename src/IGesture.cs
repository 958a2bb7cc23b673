using UnityEngine;

// 单指移动2指移动，2指缩放，旋转四个方向事件
public enum GestureType
{
	/// <summary>
	/// NONE is last, so adding a gesture before it shifts its ordinal.
	/// </summary>
	ROTATE,
	MOVE,
	SCALE,
	NONE
}

public interface IGesture
{
	/// <summary>
	/// 处理单指移动事件
	/// </summary>
	void OnSingleMove(Vector2 deltaMove);
	/// <summary>
	/// 处理双指移动事件
	/// </summary>
	void OnDoubleMove(Vector2 deltaMove);
	/// <summary>
	/// 处理双指缩放事件
	/// </summary>
	void OnDoublePinch(float deltaMove);
}
