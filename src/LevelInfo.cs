/*
 * Describes one level: the offered node kinds, each with a total Count and a Left count used up
 * while building, plus the solution as indices into Nodes, tutorial flags and its park. Stars are
 * stored in PlayerPrefs under "level_" plus the asset name, so levels with equal names share one
 * record.
 */
using System;
using System.Linq;
using UnityEngine;

public class LevelInfo : ScriptableObject
{
	[Serializable]
	public class NodeInfo
	{
		public RollercoasterNode Node;

		public int Count;

		public int Left;
	}

	public class LevelSaveInfo
	{
		internal string key;

		public int StarsCount
		{
			// An unset key reads as 0, so an unplayed level has no stars and is not completed.
			get => PlayerPrefs.GetInt(key);
			set => PlayerPrefs.SetInt(key, value);
		}

		public bool IsCompleted => StarsCount > 0;
	}

	public string SceneName;

	public NodeInfo[] Nodes;

	public int[] Solution;

	public bool ShowTutor;

	public bool ShowUndoButton;

	public bool ShowCameraTutor;

	public bool IsInGameEditorLevel;

	public ParkInfo ParkInfo;

	public bool isFirstLevel => ParkInfo.IsFirstPark && ParkInfo.Levels[0] == this;

	/// <summary>
	/// The level after this one in its park, or null for the last.
	/// </summary>
	public LevelInfo NextLevel => ParkInfo.Levels.SkipWhile(level => level != this).Skip(1).FirstOrDefault();

	public void Reset()
	{
		foreach (NodeInfo node in Nodes)
		{
			node.Left = node.Count;
		}
	}

	public LevelSaveInfo GetSaveInfo()
	{
		return new LevelSaveInfo { key = "level_" + name };
	}
}
