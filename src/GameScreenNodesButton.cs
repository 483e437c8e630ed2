/*
 * Builds one button per node kind of a level from a hidden prefab. Each button shows its kind's
 * icon and remaining count, is disabled when none are left, and reports its index on click.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace View
{
	public class GameScreenNodesButton : MonoBehaviour
	{
		[SerializeField]
		private Button buttonPrefab;

		public void Init(LevelInfo levelInfo, System.Action<int> onClick, bool final = true)
		{
			// Destroys the buttons from an earlier Init but keeps the prefab.
			foreach (Button old in GetComponentsInChildren<Button>().Where(b => b != buttonPrefab))
			{
				Object.Destroy(old.gameObject);
			}
			for (int i = 0; i < levelInfo.Nodes.Length; i++)
			{
				LevelInfo.NodeInfo node = levelInfo.Nodes[i];
				Button button = Object.Instantiate(buttonPrefab);
				button.transform.SetParent(transform);
				button.GetComponent<Image>().sprite = node.Node.Icon;
				button.GetComponentsInChildren<Text>()[0].text = node.Left.ToString();
				button.interactable = node.Left > 0;
				// A copy per pass, so each listener reports its own index rather than the loop's
				// final value.
				int index = i;
				button.onClick.AddListener(delegate
				{
					onClick(index);
				});
				button.gameObject.SetActive(true);
			}
			// With final false the buttons are rebuilt without showing the panel.
			if (final)
			{
				gameObject.SetActive(true);
			}
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
