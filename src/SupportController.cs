/*
 * Moves a support to a world point.
 */
using UnityEngine;

public class SupportController : MonoBehaviour
{
	public void Place(Vector3 point)
	{
		transform.position = point;
	}
}
