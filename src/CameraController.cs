using UnityEngine;

public class CameraController : MonoBehaviour
{
	[SerializeField]
	private float turnSpeed = 0.2f;

	private Transform target;

	private Vector3 overviewPosition;

	private Quaternion overviewRotation;

	public bool Toggle(Transform head)
	{
		if (target == null)
		{
			overviewPosition = base.transform.position;
			overviewRotation = base.transform.rotation;
			target = head;
		}
		else
		{
			target = null;
			base.transform.position = overviewPosition;
			base.transform.rotation = overviewRotation;
		}
		return target != null;
	}

	public void Turn(Vector2 delta)
	{
		if (target == null)
		{
			Quaternion turn = Quaternion.Euler(0f, delta.x * turnSpeed, 0f);
			base.transform.position = turn * base.transform.position;
			base.transform.rotation = turn * base.transform.rotation;
		}
	}

	private void Update()
	{
		if (target != null)
		{
			base.transform.position = target.position;
			base.transform.rotation = target.rotation;
		}
	}
}
