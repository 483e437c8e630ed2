/*
 * Gives global access to the fader, popup and resource loader of the last ServiceLocator to wake,
 * and keeps its object across scene loads. Instance stays null until Awake has run.
 */
using UnityEngine;

namespace Dordevel
{
	public class ServiceLocator : MonoBehaviour
	{
		[SerializeField]
		private FaderController faderController;

		[SerializeField]
		private PopupController popupController;

		[SerializeField]
		private ResourceLoader resourceLoader;

		public static ServiceLocator Instance
		{
			get;
			private set;
		}

		public FaderController FaderController => faderController;

		public PopupController PopupController => popupController;

		public ResourceLoader ResourceLoader => resourceLoader;

		private void Awake()
		{
			Instance = this;
			Object.DontDestroyOnLoad(gameObject);
		}
	}
}
