// The Unity host's part: builds the scenes and assets the engine would load, and carries out typed lines.
using System;
using System.Linq;
using System.Reflection;
using Dordevel;
using Dordevel.UI;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
	/// <summary>
	/// Instance fields, public or private, so reflection reaches [SerializeField] privates.
	/// </summary>
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// Engine.Reset comes first: it destroys every object and clears PlayerPrefs, so each build
	/// starts with no stars, coins or bought parks.
	/// </summary>
	public static void Build()
	{
		Engine.Reset();
		// Each triple makes one waypoint: a turn in degrees about the vertical axis, then local x
		// and z. The curve has waypoints turned 45 and 90 degrees.
		RollercoasterNode[] pieces = { Node("straight", 0, 0, 2), Node("curve", 45, 0.59f, 1.41f, 90, 2, 2) };
		// Each solution becomes one level in the "Level" scene, named after the park plus its
		// 1-based number, offering both pieces with Count 4.
		ParkInfo Park(string name, int price, params int[][] solutions)
		{
			ParkInfo park = new() { name = name, Price = price };
			park.Levels = solutions.Select((solution, i) => new LevelInfo { name = name + " " + (i + 1), SceneName = "Level", Solution = solution, ParkInfo = park,
				Nodes = pieces.Select(piece => new LevelInfo.NodeInfo { Node = piece, Count = 4 }).ToArray() }).ToArray();
			return park;
		}
		ParkInfo[] parks = { Park("Seaside", -1, new[] { 0, 0 }, new[] { 0, 1, 0 }), Park("Mountains", 500, new[] { 1, 0, 1 }), Park("Editor", -1, new int[0]) };
		parks[0].IsFirstPark = parks[0].Levels[0].ShowTutor = parks[1].IsLastPark = parks[2].IsEditorPark = parks[2].Levels[0].IsInGameEditorLevel = true;
		// Runs after SceneManager.LoadScene has destroyed the unkept roots; Fill then creates the
		// level's other serialized objects.
		Engine.Scenes["Level"] = delegate
		{
			LevelController level = new GameObject("level").AddComponent<LevelController>();
			RollercoasterNode start = Set(level, "startNode", Object.Instantiate(pieces[0])), final = Set(level, "finalNode", Object.Instantiate(pieces[0]));
			start.transform.position = Vector3.up;
			start.IsPregeneratedNode = final.IsFinalNode = true;
			Fill(level);
		};
		// Fill skips ParkInfo[] fields, so the park list is written afterwards.
		Set(Fill(new GameObject("services").AddComponent<ServiceLocator>()).ResourceLoader, "parks", parks);
		GameObject ui = new("ui");
		Object.DontDestroyOnLoad(ui);
		// One child per concrete screen type plus CheatCanvas; only CheatCanvas starts active.
		foreach (Type type in typeof(CheatCanvas).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(AbstractScreen)) && !t.IsAbstract).Append(typeof(CheatCanvas)))
		{
			Fill(Child(ui, type.Name).AddComponent(type)).gameObject.SetActive(type == typeof(CheatCanvas));
		}
		// Fill leaves screen-typed fields empty rather than make second screens, so this link is
		// set by hand.
		Set(Object.FindObjectOfType<BuyHintsPopup>(true), "gameController", Object.FindObjectOfType<GameScreenController>(true));
		ScreenController.Show<ParksListScreenController>();
	}

	static RollercoasterNode Node(string id, params float[] waypoints)
	{
		RollercoasterNode piece = Fill(new GameObject(id) { tag = "node", layer = LayerMask.NameToLayer("Node") }.AddComponent<RollercoasterNode>());
		piece.gameObject.AddComponent<Renderer>();
		piece.Id = id;
		for (int i = 0; i < waypoints.Length; i += 3)
		{
			// Waypoints become children of the piece's WaypointsParent, read by reflection.
			Transform point = Child(((Transform)typeof(RollercoasterNode).GetField("WaypointsParent", Fields).GetValue(piece)).gameObject, "waypoint").transform;
			(point.localPosition, point.localRotation) = (new Vector3(waypoints[i + 1], 0, waypoints[i + 2]), Quaternion.Euler(0, waypoints[i], 0));
		}
		// The sphere sits halfway to End, radius 0.8.
		SphereCollider collider = piece.gameObject.AddComponent<SphereCollider>();
		(collider.center, collider.radius) = (piece.End.localPosition * 0.5f, 0.8f);
		// Engine.Prefab drops the piece from the scene list, so only its copies get frames and
		// searches.
		return Engine.Prefab(piece);
	}

	// Fills empty serialized fields with new objects: buttons get an icon and a label, lists five marks.
	static T Fill<T>(T component) where T : Component
	{
		// Value-type fields are never null, so only unset reference fields are filled.
		foreach (FieldInfo field in component.GetType().GetFields(Fields).Where(f => f.IsDefined(typeof(SerializeField)) && f.GetValue(component) == null && f.FieldType != typeof(ParkInfo[]) && !f.FieldType.IsSubclassOf(typeof(AbstractScreen))))
		{
			Type kind = field.FieldType;
			GameObject child = Child(component.gameObject, field.Name);
			// Component fields get a child with that component, filled in turn; other non-object
			// types use their parameterless constructor.
			field.SetValue(component, kind == typeof(GameObject) ? child : kind == typeof(Transform) ? child.transform : kind == typeof(GameObject[]) ? Enumerable.Range(0, 5).Select(i => Mark(child)).ToArray()
				: kind.IsSubclassOf(typeof(Component)) ? Fill(child.AddComponent(kind)) : Activator.CreateInstance(kind));
			// A child gets Image and Button together, plus an icon Image and a label Text, so
			// button code finds a sprite and a first Text.
			if (kind == typeof(Image) || kind == typeof(Button))
			{
				child.AddComponent(kind == typeof(Image) ? typeof(Button) : typeof(Image));
				Child(child, "icon").AddComponent<Image>();
				Child(child, "label").AddComponent<Text>();
			}
		}
		return component;
	}

	// Popups, prefabs and marks start hidden.
	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new(name);
		child.transform.SetParent(parent.transform);
		child.SetActive(!name.Contains("opup") && !name.Contains("Prefab") && name != "mark");
		return child;
	}

	static GameObject Mark(GameObject parent)
	{
		GameObject mark = Child(parent, "mark");
		mark.AddComponent<Text>().text = "*";
		return mark;
	}

	static T Set<T>(object target, string field, T value)
	{
		target.GetType().GetField(field, Fields).SetValue(target, value);
		return value;
	}

	// "wait SECONDS" runs frames; "Type.Member args" calls a method, or reads a value, of the live object of that type.
	public static string Do(string line)
	{
		string[] words = line.Split(' '), name = words[0].Split('.');
		object result = null;
		if (name[0] == "wait")
		{
			Engine.Run(float.Parse(words[1]));
		}
		else
		{
			// An unknown type name throws.
			Type type = typeof(LevelController).Assembly.GetTypes().First(t => t.Name == name[0]);
			// Targets the first live or hidden MonoBehaviour of that type, null if none, which
			// suits static members; whole-number words become int arguments.
			result = type.InvokeMember(name[1], Fields | BindingFlags.Static | BindingFlags.InvokeMethod | BindingFlags.GetProperty | BindingFlags.GetField, null,
				Object.FindObjectsOfType<MonoBehaviour>(true).FirstOrDefault(type.IsInstanceOfType), words.Skip(1).Select(word => int.TryParse(word, out int number) ? number : (object)word).ToArray());
		}
		// Active screens, then every active Text as parent.child: text.
		return (result == null ? "" : "= " + result + "\n") + "screens: " + string.Join(", ", Object.FindObjectsOfType<AbstractScreen>().Select(s => s.GetType().Name))
			+ string.Concat(Object.FindObjectsOfType<Text>().Select(t => "\n  " + t.transform.parent.gameObject.name + "." + t.gameObject.name + ": " + t.text));
	}
}
