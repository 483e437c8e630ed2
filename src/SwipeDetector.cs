/*
 * Passes drag movement to the camera for turning; Init must set the camera before the first drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace View
{
	public class SwipeDetector : MonoBehaviour, IDragHandler
	{
		private CameraController camera;

		public void Init(CameraController camera)
		{
			this.camera = camera;
		}

		public void OnDrag(PointerEventData eventData)
		{
			camera.Turn(eventData.delta);
		}
	}
}
