// Stand-in for UnityEngine.Component: a part of a GameObject; lookups forward to its GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		// components of the given type on this object and its descendants, active objects only (as Unity's default)
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(gameObject, type, found);
			return found.ToArray();
		}

		private static void Collect(GameObject go, Type type, List<Component> found)
		{
			if (go.active)
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, type, found);
		}
	}
}
