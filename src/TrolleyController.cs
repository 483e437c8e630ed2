using System;
using UnityEngine;

public class TrolleyController : MonoBehaviour
{
	[SerializeField]
	private Transform head;

	[SerializeField]
	private float speed = 4f;

	public bool isFinished;

	private RollercoasterNode node;

	private float offset;

	private Action<RollercoasterNode> onStop;

	public Transform Head => head;

	public void PlaceOn(RollercoasterNode node)
	{
		this.node = node;
		offset = 0f;
		onStop = null;
		isFinished = false;
		Move();
	}

	public void Ride(Action<RollercoasterNode> onStop)
	{
		this.onStop = onStop;
	}

	private void Update()
	{
		if (isFinished || onStop == null)
		{
			return;
		}
		offset += speed * Time.deltaTime;
		while (!isFinished && offset > node.Length)
		{
			RollercoasterNode next = node.NextNode;
			isFinished = next == null || next.IsCollided();
			if (isFinished)
			{
				offset = node.Length;
			}
			else
			{
				offset -= node.Length;
				node = next;
			}
		}
		Move();
		if (isFinished)
		{
			onStop(node);
		}
	}

	private void Move()
	{
		transform.position = node.GetPositionAt(offset);
		transform.rotation = node.GetRotationAt(offset);
	}
}
