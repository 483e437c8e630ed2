/*
 * A track piece placed end to end after the previous one, with travel along it measured by
 * distance. Its path runs from its own transform through the children of WaypointsParent in order,
 * or straight to EndPosition when there are none. Length caches the total and per-segment lengths
 * that GetPositionAt and GetRotationAt walk. Overlapping other nodes or the ground switches it to
 * the wrong material through OnTriggerStay, and a repeating check clears that once contact has
 * stopped for 0.2 s. A support goes under the midpoint only when a downward ray finds no other
 * node.
 */
using UnityEngine;

public class RollercoasterNode : MonoBehaviour, IRollercoasterNode
{
	[SerializeField]
	private Material NormalMaterial;

	[SerializeField]
	private Material ActiveMaterial;

	[SerializeField]
	private Material WrongMaterial;

	[SerializeField]
	private SupportController SupportPrefab;

	private SupportController createdSupport;

	public string Id;

	[SerializeField]
	private Sprite icon;

	[SerializeField]
	private Transform EndPosition;

	[SerializeField]
	private Transform WaypointsParent;

	private RollercoasterNode nextNode;

	/// <summary>
	/// Length recomputes only while this is not positive.
	/// </summary>
	[SerializeField]
	private float cachedDistance = -1f;

	/// <summary>
	/// Time of the last blocking overlap, which the repeating check compares with Time.time.
	/// </summary>
	private float lastTimeCollided;

	private bool isCollided;

	private bool isLast;

	/// <summary>
	/// Per-segment lengths, where index 0 runs from Begin to the first waypoint; only Length's
	/// waypoint branch fills it.
	/// </summary>
	private float[] cachedLengths;

	public bool IsFinalNode;

	public bool IsHintNode;

	public bool IsPregeneratedNode;

	private Transform _transform;

	public bool IsFinalized
	{
		get;
		private set;
	}

	public Transform Begin => transform;

	public Transform End
	{
		get
		{
			// When waypoints exist, the last one is the end and EndPosition is ignored.
			if (WaypointsParent != null && WaypointsParent.childCount > 0)
			{
				return WaypointsParent.GetChild(WaypointsParent.childCount - 1);
			}
			return EndPosition;
		}
	}

	public float Length
	{
		get
		{
			if (cachedDistance > 0f)
			{
				return cachedDistance;
			}
			if (WaypointsParent != null && WaypointsParent.childCount > 0)
			{
				cachedLengths = new float[WaypointsParent.childCount];
				// Example: waypoints 3 and 7 units along a straight line from Begin give lengths
				// [3, 4] and a total of 7.
				float total = (cachedLengths[0] = Vector3.Distance(WaypointsParent.GetChild(0).position, Begin.position));
				for (int i = 1; i < WaypointsParent.childCount; i++)
				{
					Transform child = WaypointsParent.GetChild(i);
					Transform previousChild = WaypointsParent.GetChild(i - 1);
					float segment = (cachedLengths[i] = Vector3.Distance(child.position, previousChild.position));
					total += segment;
				}
				cachedDistance = total;
			}
			else
			{
				cachedDistance = (End.position - Begin.position).magnitude;
			}
			return cachedDistance;
		}
	}

	private void Start()
	{
		// Runs every 0.2 s, starting on the first frame.
		InvokeRepeating("CheckAndResetUnableToStay", 0f, 0.2f);
	}

	public void Init(Transform previousNodeEnd)
	{
		// Copying position and rotation joins this node's Begin to the previous node's end.
		base.transform.position = previousNodeEnd.position;
		base.transform.rotation = previousNodeEnd.rotation;
		IsFinalized = false;
	}

	public void Finalize(bool withSupport = false)
	{
		IsFinalized = true;
		if (withSupport)
		{
			PlaceSupport();
		}
	}

	public Sprite Icon => icon;

	/// <summary>
	/// Hides Component.transform with a cached lookup, which Begin uses.
	/// </summary>
	public Transform transform => _transform ?? (_transform = GetComponent<Transform>());

	public bool IsSameType(RollercoasterNode node)
	{
		return Id.Equals(node.Id);
	}

	public Vector3 GetPositionAt(float offset)
	{
		// Reading Length first ensures cachedLengths is filled before the loop.
		float length = Length;
		if (WaypointsParent != null && WaypointsParent.childCount > 0)
		{
			float passed = 0f;
			for (int i = 0; i < cachedLengths.Length; i++)
			{
				float segment = cachedLengths[i];
				// Example with lengths [3, 4]: offset 5 passes the first segment, so i is 1 and
				// the point lies (5−3)/4 = 0.5 of the way between the two waypoints. Offsets past
				// the total fall through to the final Lerp, which clamps to End.
				if (offset <= passed + segment)
				{
					bool isFirst = i == 0;
					return Vector3.Lerp(isFirst ? Begin.position : WaypointsParent.GetChild(i - 1).position, WaypointsParent.GetChild(i).position, (offset - passed) / segment);
				}
				passed += segment;
			}
		}
		return Vector3.Lerp(Begin.position, End.position, offset / length);
	}

	public Quaternion GetRotationAt(float offset)
	{
		float length = Length;
		if (WaypointsParent != null && WaypointsParent.childCount > 0)
		{
			float passed = 0f;
			for (int i = 0; i < cachedLengths.Length; i++)
			{
				float segment = cachedLengths[i];
				if (offset <= passed + segment)
				{
					bool isFirst = i == 0;
					// Same walk as GetPositionAt: segments use Lerp, while the straight case below
					// uses Slerp.
					return Quaternion.Lerp(isFirst ? Begin.rotation : WaypointsParent.GetChild(i - 1).rotation, WaypointsParent.GetChild(i).rotation, (offset - passed) / segment);
				}
				passed += segment;
			}
		}
		return Quaternion.Slerp(Begin.rotation, End.rotation, offset / length);
	}

	public void SetNextNode(RollercoasterNode node)
	{
		nextNode = node;
	}

	public RollercoasterNode NextNode => nextNode;

	public void SetUnableToPlaceState(bool unableToPlace)
	{
		isCollided = unableToPlace;
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// The wrong material takes precedence; otherwise the node marked last gets the active
			// material.
			componentsInChildren[i].material = (unableToPlace ? WrongMaterial : (isLast ? ActiveMaterial : NormalMaterial));
		}
	}

	private void CheckAndResetUnableToStay()
	{
		// Clears the wrong state once no trigger contact has been seen for over 0.2 s, matching
		// the repeat interval.
		if (lastTimeCollided < Time.time - 0.2f)
		{
			SetUnableToPlaceState(unableToPlace: false);
		}
	}

	private void OnTriggerStay(Collider other)
	{
		// Only colliders tagged node or Ground count as blocking.
		if (other.gameObject.CompareTag("node") || other.gameObject.CompareTag("Ground"))
		{
			lastTimeCollided = Time.time;
			SetUnableToPlaceState(unableToPlace: true);
		}
	}

	public void SetIsLast(bool isLast)
	{
		this.isLast = isLast;
	}

	public bool IsCollided()
	{
		return isCollided;
	}

	public void CheckSupports()
	{
		if (createdSupport != null)
		{
			createdSupport.gameObject.SetActive(CanPlaceSupport());
		}
	}

	public void PlaceSupport()
	{
		// No support is placed when there is no prefab, when the node's up axis points below
		// horizontal, or when another node lies below.
		if (SupportPrefab == null || base.transform.up.y < 0f || !CanPlaceSupport())
		{
			return;
		}
		Vector3 positionAt = GetPositionAt(Length * 0.5f);
		createdSupport = Object.Instantiate(SupportPrefab.gameObject).GetComponent<SupportController>();
		createdSupport.Place(positionAt);
	}

	private bool CanPlaceSupport()
	{
		Vector3 positionAt = GetPositionAt(Length * 0.5f);
		int mask = LayerMask.GetMask("Node");
		// Casts 100 units down from the midpoint on the Node layer and ignores hits on this node's
		// own transform.
		RaycastHit[] hits = Physics.RaycastAll(positionAt, Vector3.down, 100f, mask);
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].transform != base.transform)
			{
				return false;
			}
		}
		return true;
	}

	public void DestroySupport()
	{
		if (createdSupport != null)
		{
			Object.Destroy(createdSupport.gameObject);
		}
	}

	private void OnDestroy()
	{
		// Destroys the support along with the node.
		DestroySupport();
	}
}
