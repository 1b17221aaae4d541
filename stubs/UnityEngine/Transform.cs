// Stand-in for UnityEngine.Transform: position, rotation (kept as Euler angles) and scale in a parent/child tree.
// A child's world position is its parent's plus its local one (parents' rotation and scale are not applied);
// setting the parent keeps the world position, as in Unity. FindChild makes a blank child when none has the name
// (or adopts the blank that GameObject.Find made at the root for that name).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		internal Vector3 localPosition;
		private Vector3 angles;

		// read back within [0, 360), as Unity gives them from the rotation
		public Vector3 localEulerAngles
		{
			get { return angles; }
			set { angles = new Vector3((value.x % 360f + 360f) % 360f, (value.y % 360f + 360f) % 360f, (value.z % 360f + 360f) % 360f); }
		}
		internal Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(angles.x, angles.y, angles.z); }
			set { localEulerAngles = value.eulerAngles; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				SetParent(value);
				position = world;
			}
		}

		internal void SetParent(Transform value)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		public int childCount { get { return children.Count; } }

		public Transform FindChild(string name)
		{
			foreach (Transform child in children)
				if (child.name == name)
					return child;
			Transform top = this;
			while (top.parent != null)
				top = top.parent;
			GameObject go = Engine.objects.FirstOrDefault(o => o.blank && o.name == name && o.transform.parent == null && o.transform != top);
			if (go == null || !gameObject.inScene)
				go = new GameObject(name, gameObject.inScene);
			go.blank = false;
			if (!gameObject.active)	// as SetActiveRecursively(false) on this object (or hiding its panel) would have left it
				TurnOff(go, gameObject.panelHidden);
			go.transform.SetParent(this);
			go.transform.localPosition = new Vector3(0f, 0f, 0f);
			return go.transform;
		}

		private static void TurnOff(GameObject go, bool panelHidden)
		{
			go.active = false;
			go.panelHidden = panelHidden;
			foreach (Transform child in go.transform.children)
				TurnOff(child.gameObject, panelHidden);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
