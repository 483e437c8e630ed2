// The Unity host's part: builds what the engine would load from scenes and assets, and carries out typed lines.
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
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static void Build()
	{
		Engine.Reset();
		SupportController support = Engine.Prefab(new GameObject("support").AddComponent<SupportController>());
		RollercoasterNode[] pieces = { Node("straight", support, (0, 2, 0)), Node("curve", support, (0.27f, 1, 30), (1, 1.73f, 60), (2, 2, 90)) };
		ParkInfo Park(string name, int price, params int[][] solutions)
		{
			ParkInfo park = new() { name = name, Price = price, MaxHintsInLevel = 2 };
			park.Levels = solutions.Select((solution, i) => new LevelInfo { name = name + " " + (i + 1), SceneName = "Level", Solution = solution, ParkInfo = park, ShowUndoButton = true,
				Nodes = pieces.Select(piece => new LevelInfo.NodeInfo { Node = piece, Count = 4 }).ToArray() }).ToArray();
			return park;
		}
		ParkInfo[] parks = { Park("Seaside", -1, new[] { 0, 0 }, new[] { 0, 1, 0 }), Park("Mountains", 500, new[] { 1, 0, 1 }), Park("Editor", -1, new int[0]) };
		parks[0].IsFirstPark = parks[0].Levels[0].ShowTutor = parks[1].IsLastPark = parks[2].IsEditorPark = parks[2].Levels[0].IsInGameEditorLevel = true;
		Engine.Scenes["Level"] = delegate
		{
			SphereCollider ground = new GameObject("ground") { tag = "Ground" }.AddComponent<SphereCollider>();
			(ground.center, ground.radius) = (new Vector3(0, -1000, 0), 1000);
			RollercoasterNode start = Object.Instantiate(pieces[0]), final = Object.Instantiate(pieces[0]);
			start.transform.position = new Vector3(0, 1, 0);
			start.IsPregeneratedNode = final.IsFinalNode = true;
			LevelController level = new GameObject("level").AddComponent<LevelController>();
			Set(level, "startNode", start);
			Set(level, "finalNode", final);
			((Component)Get(Fill(level), "cameraController")).transform.position = new Vector3(0, 10, -10);
		};
		ServiceLocator services = Fill(new GameObject("services").AddComponent<ServiceLocator>());
		Set(services.ResourceLoader, "parks", parks);
		services.PopupController.gameObject.SetActive(false);
		GameObject ui = new("ui");
		Object.DontDestroyOnLoad(ui);
		foreach (string sound in new[] { "click", "trolley", "fireworks", "level_completed" })
		{
			Child(ui.transform, sound).AddComponent<AudioSource>();
		}
		foreach (Type type in new[] { typeof(ParksListScreenController), typeof(ParkLevelsScreenController), typeof(GameScreenController), typeof(LoaderScreen), typeof(PausePopupController), typeof(SpecialOfferPopup), typeof(CheatCanvas) })
		{
			Fill(Child(ui.transform, type.Name).AddComponent(type)).gameObject.SetActive(type == typeof(CheatCanvas));
		}
		GameScreenController game = Object.FindObjectOfType<GameScreenController>(true);
		Component popup = (Component)Get(game, "buyHintsPopup");
		Set(popup, "gameController", game);
		popup.gameObject.SetActive(false);
		Marks(game, "message", "stars", "*", "*", "*");
		Marks(game, "tutor", "tips", "lay a piece", "undo it", "press play", "try the camera", "clear the track");
		foreach (string name in new[] { "playButton", "cameraButton" })
		{
			Child(((Component)Get(game, name)).transform, "icon").AddComponent<Image>().transform.parent.gameObject.AddComponent<Button>();
		}
		Button piece = (Button)Get(Get(game, "nodesButton"), "buttonPrefab");
		Child(piece.transform, "count").AddComponent<Text>();
		piece.gameObject.AddComponent<Image>().gameObject.SetActive(false);
		ScreenController.Show<ParksListScreenController>();
	}

	static RollercoasterNode Node(string id, SupportController support, params (float x, float z, float turn)[] waypoints)
	{
		RollercoasterNode piece = new GameObject(id) { tag = "node", layer = LayerMask.NameToLayer("Node") }.AddComponent<RollercoasterNode>();
		piece.gameObject.AddComponent<Renderer>();
		piece.Id = id;
		Set(piece, "SupportPrefab", support);
		Fill(piece);
		foreach ((float x, float z, float turn) in waypoints)
		{
			Transform point = Child((Transform)Get(piece, "WaypointsParent"), "waypoint").transform;
			(point.localPosition, point.localRotation) = (new Vector3(x, 0, z), Quaternion.Euler(0, turn, 0));
		}
		SphereCollider collider = piece.gameObject.AddComponent<SphereCollider>();
		(collider.center, collider.radius) = (piece.End.localPosition * 0.5f, 0.8f);
		return Engine.Prefab(piece);
	}

	// Fills an array field of a child with new objects, each showing its text.
	static void Marks(object owner, string child, string field, params string[] texts)
	{
		Component parent = (Component)Get(owner, child);
		Set(parent, field, texts.Select(text =>
		{
			Text mark = Child(parent.transform, field).AddComponent<Text>();
			mark.text = text;
			mark.gameObject.SetActive(false);
			return mark.gameObject;
		}).ToArray());
	}

	static GameObject Child(Transform parent, string name)
	{
		GameObject child = new(name);
		child.transform.SetParent(parent);
		return child;
	}

	// Fills every empty serialized field of a component with a fresh object, as a scene's author would.
	static T Fill<T>(T component) where T : Component
	{
		for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(Fields | BindingFlags.DeclaredOnly).Where(f => f.IsDefined(typeof(SerializeField)) && f.GetValue(component) == null && !f.FieldType.IsArray && !typeof(AbstractScreen).IsAssignableFrom(f.FieldType)))
			{
				Type kind = field.FieldType;
				GameObject child = kind.IsSubclassOf(typeof(Component)) || kind == typeof(GameObject) ? Child(component.transform, field.Name) : null;
				field.SetValue(component, kind == typeof(GameObject) ? child : kind == typeof(Transform) ? child.transform : child ? Fill(child.AddComponent(kind)) : Activator.CreateInstance(kind));
			}
		}
		return component;
	}

	static object Get(object target, string field) => target.GetType().GetField(field, Fields).GetValue(target);

	static void Set(object target, string field, object value) => target.GetType().GetField(field, Fields).SetValue(target, value);

	// "wait SECONDS" runs frames; "Type.Member args" calls a method, or reads a value, of the live object of that type.
	public static string Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries), name = words[0].Split('.');
		object result = null;
		try
		{
			if (name[0] == "wait")
			{
				Engine.Run(float.Parse(words[1]));
				return State();
			}
			Type type = typeof(LevelController).Assembly.GetTypes().First(t => t.Name == name[0]);
			object target = Object.FindObjectsOfType<MonoBehaviour>(true).FirstOrDefault(type.IsInstanceOfType);
			MethodInfo method = type.GetMethod(name[1]);
			result = method != null ? method.Invoke(target, method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray())
				: type.GetProperty(name[1]) != null ? type.GetProperty(name[1]).GetValue(target) : type.GetField(name[1]).GetValue(target);
		}
		catch (Exception e)
		{
			result = "error: " + (e.InnerException ?? e);
		}
		return (result == null ? "" : "= " + result + "\n") + State();
	}

	// The active screens, then the text of every active Text.
	public static string State() => "screens: " + string.Join(", ", Object.FindObjectsOfType<AbstractScreen>().Select(s => s.GetType().Name))
		+ string.Concat(Object.FindObjectsOfType<Text>().Select(t => "\n  " + t.transform.parent.gameObject.name + "." + t.gameObject.name + ": " + t.text));
}
