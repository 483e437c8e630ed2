/*
 * Contract for a track piece: its end transforms, its length, and its pose at an offset along it.
 */
using UnityEngine;

public interface IRollercoasterNode
{
	Transform Begin { get; }

	Transform End { get; }

	float Length { get; }

	Vector3 GetPositionAt(float offset);

	Quaternion GetRotationAt(float offset);
}
