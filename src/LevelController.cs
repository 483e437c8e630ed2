/*
 * Runs one level. It lays pieces one after another from the start piece, keeps each kind's Left
 * count in the LevelInfo, connects when the track reaches the final piece, adds hint pieces and
 * grades a trolley ride. Init must come first, because every other method uses the screen and
 * LevelInfo it stores. Laid pieces are kept in nodes in track order; the start and final pieces
 * are held apart from that list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelController : MonoBehaviour
{
	[SerializeField]
	private RollercoasterNode startNode;

	[SerializeField]
	private RollercoasterNode finalNode;

	[SerializeField]
	private TrolleyController trolley;

	[SerializeField]
	private CameraController cameraController;

	private readonly List<RollercoasterNode> nodes = new List<RollercoasterNode>();

	private GameScreenController screen;

	private LevelInfo levelInfo;

	public bool IsLevelConnected
	{
		get;
		private set;
	}

	public float LevelStartTime
	{
		get;
		private set;
	}

	/// <summary>
	/// The start piece stands in as Last while nothing is laid.
	/// </summary>
	private RollercoasterNode Last => (nodes.Count > 0) ? nodes[nodes.Count - 1] : startNode;

	public void Init(GameScreenController screen, LevelInfo levelInfo)
	{
		this.screen = screen;
		this.levelInfo = levelInfo;
		LevelStartTime = Time.time;
		// Each throwaway copy of a solution piece is Init-ed at the final piece's Begin, and then
		// the final piece is Init-ed at the copy's End, so the final piece steps along the
		// solution before the player lays anything.
		finalNode.Init(startNode.End);
		foreach (int index in levelInfo.Solution)
		{
			RollercoasterNode copy = Object.Instantiate(levelInfo.Nodes[index].Node);
			copy.Init(finalNode.Begin);
			finalNode.Init(copy.End);
			Object.Destroy(copy.gameObject);
		}
		// Hidden in the editor level, which also keeps CheckConnection from connecting until
		// SetEndStation.
		finalNode.gameObject.SetActive(!levelInfo.IsInGameEditorLevel);
		// With no callback the trolley only takes its place at the start.
		trolley.Ride(startNode);
		screen.ConnectWithGameObjects(cameraController, trolley);
	}

	public void OnNodeCreate(RollercoasterNode prefab)
	{
		Lay(prefab, false);
		CheckConnection();
	}

	/// <summary>
	/// Appends a copy after Last, makes it the new end, takes one from its kind's Left and rechecks
	/// every laid piece's supports.
	/// </summary>
	private void Lay(RollercoasterNode prefab, bool isHint)
	{
		RollercoasterNode last = Last;
		RollercoasterNode node = Object.Instantiate(prefab);
		// Hint pieces can't be undone by OnRemoveLast, and they lower the stars.
		node.IsHintNode = isHint;
		node.Init(last.End);
		node.Finalize(true);
		last.SetNextNode(node);
		last.SetIsLast(false);
		node.SetIsLast(true);
		nodes.Add(node);
		levelInfo.Nodes[IndexOf(node)].Left--;
		nodes.ForEach(n => n.CheckSupports());
	}

	private int IndexOf(RollercoasterNode node)
	{
		// Matches by IsSameType, so the first NodeInfo of that kind is used.
		return System.Array.FindIndex(levelInfo.Nodes, n => n.Node.IsSameType(node));
	}

	private void CheckConnection()
	{
		// Connects when Last ends within 0.1 units of the final piece's Begin, and only while the
		// final piece is shown.
		if (finalNode.gameObject.activeSelf && Vector3.Distance(Last.End.position, finalNode.Begin.position) < 0.1f)
		{
			Connect();
		}
	}

	private void Connect()
	{
		IsLevelConnected = true;
		Last.SetNextNode(finalNode);
		screen.OnLevelConnected();
	}

	public void OnRemoveLast()
	{
		// The start piece and hint pieces stay.
		if (!Last.IsPregeneratedNode && !Last.IsHintNode)
		{
			RemoveLast();
		}
	}

	private void RemoveLast()
	{
		RollercoasterNode node = Last;
		nodes.Remove(node);
		levelInfo.Nodes[IndexOf(node)].Left++;
		Object.Destroy(node.gameObject);
		// Last is now the previous piece, or the start piece.
		Last.SetNextNode(null);
		Last.SetIsLast(true);
		IsLevelConnected = false;
	}

	public void OnDestroyButton()
	{
		while (nodes.Count > 0)
		{
			RemoveLast();
		}
		levelInfo.Reset();
		trolley.Ride(startNode);
		screen.ResetControls();
	}

	/// <summary>
	/// Keeps the longest laid prefix that matches the solution, removes the rest, then lays the
	/// next count solution pieces as hints.
	/// </summary>
	public void MakeHint(int count = 1)
	{
		RollercoasterNode[] solution = levelInfo.Solution.Select(index => levelInfo.Nodes[index].Node).ToArray();
		// Example: solution straight, curve, straight with laid straight, straight, curve gives a
		// prefix of 1, so two pieces go and a curve is laid as a hint.
		int right = nodes.TakeWhile((node, i) => i < solution.Length && node.IsSameType(solution[i])).Count();
		while (nodes.Count > right)
		{
			RemoveLast();
		}
		foreach (RollercoasterNode node in solution.Skip(right).Take(count))
		{
			Lay(node, true);
		}
		screen.ResetControls();
		CheckConnection();
	}

	public void OnPlay()
	{
		SoundController.Play("trolley");
		trolley.Ride(startNode, OnTrolleyStopped);
	}

	private void OnTrolleyStopped(RollercoasterNode node)
	{
		SoundController.Stop("trolley");
		if (!node.IsFinalNode)
		{
			screen.OnTrolleyFails();
			return;
		}
		int hints = nodes.Count(n => n.IsHintNode);
		// 0 hints give 3 stars. 2 hints in 5 pieces give 4 < 5, so 2 stars. 3 hints in 5 give 6,
		// so 1 star.
		int stars = (hints == 0) ? 3 : ((hints * 2 < nodes.Count) ? 2 : 1);
		LevelInfo.LevelSaveInfo saveInfo = levelInfo.GetSaveInfo();
		// Only a better score is stored.
		if (stars > saveInfo.StarsCount)
		{
			saveInfo.StarsCount = stars;
		}
		SoundController.Play("fireworks");
		screen.OnSucceed(stars);
	}

	public bool OnToggleCamera()
	{
		return cameraController.Toggle(trolley.Head);
	}

	public void SetEndStation()
	{
		// Editor: the final piece moves to the current end and the track counts as connected at
		// once.
		finalNode.Init(Last.End);
		finalNode.gameObject.SetActive(true);
		Connect();
	}

	public void SaveLevelToPark()
	{
		ParkInfo park = levelInfo.ParkInfo;
		LevelInfo level = Object.Instantiate(levelInfo);
		// For the Editor park's single level this gives "Editor 1_1".
		level.name = levelInfo.name + "_" + park.Levels.Length;
		level.IsInGameEditorLevel = false;
		// Each laid piece becomes its kind's index in Nodes.
		level.Solution = nodes.Select(IndexOf).ToArray();
		park.Levels = park.Levels.Append(level).ToArray();
	}
}
