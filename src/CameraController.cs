/*
 * Switches the camera between a free overview and riding along with a target whose pose Update
 * copies each frame. In the overview, swipes turn the camera around the vertical axis through the
 * world origin.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	private Transform target;

	private Vector3 overviewPosition;

	private Quaternion overviewRotation;

	/// <summary>
	/// Saves the overview pose when it starts following and restores it when it stops; returns true
	/// while following.
	/// </summary>
	public bool Toggle(Transform head)
	{
		if (target == null)
		{
			overviewPosition = transform.position;
			overviewRotation = transform.rotation;
			target = head;
		}
		else
		{
			target = null;
			transform.position = overviewPosition;
			transform.rotation = overviewRotation;
		}
		return target != null;
	}

	public void Turn(Vector2 delta)
	{
		if (target == null)
		{
			// A 10-pixel horizontal drag turns by 2 degrees; drags are ignored while following.
			Quaternion turn = Quaternion.Euler(0f, delta.x * 0.2f, 0f);
			transform.position = turn * transform.position;
			transform.rotation = turn * transform.rotation;
		}
	}

	private void Update()
	{
		if (target != null)
		{
			transform.position = target.position;
			transform.rotation = target.rotation;
		}
	}
}
