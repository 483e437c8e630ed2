/*
 * Moves the trolley along linked nodes at speed units per second and reports the node where it
 * stops.
 */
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

	public void Ride(RollercoasterNode node, Action<RollercoasterNode> onStop = null)
	{
		this.node = node;
		this.onStop = onStop;
		offset = 0f;
		isFinished = false;
		Move();
	}

	private void Update()
	{
		// A Ride without a callback only places the trolley, which then stays still.
		if (isFinished || onStop == null)
		{
			return;
		}
		offset += speed * Time.deltaTime;
		// Leftover distance carries into the next node; with 4 units/s and 0.02 s frames, offset
		// 1.98 on a 2-long node moves 0.06 into the next. The ride stops at a node with no next
		// node, or whose next node IsCollided.
		while (offset >= node.Length && node.NextNode != null && !node.NextNode.IsCollided())
		{
			offset -= node.Length;
			node = node.NextNode;
		}
		isFinished = offset >= node.Length;
		// Clamps so the trolley rests at the node's end when it stops.
		offset = Math.Min(offset, node.Length);
		Move();
		// Runs once, since isFinished then stays set until the next Ride.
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
