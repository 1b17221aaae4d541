// Stand-in for UnityEngine.GameObject (old Unity 3 API: active, SetActiveRecursively). What the game asks for
// and an absent scene would have held is made blank on first use: Find makes an empty object, GetComponent
// adds the component (except iTween and unknown names, which the code tests for null).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene;	// false for prefabs (assets): not found, not updated, not dumped
		internal bool keep;	// DontDestroyOnLoad
		internal bool blank;	// made by Find: stands at the root until FindChild asks for it as a child
		internal bool panelHidden;	// turned off by its dismissed UIPanel (not by the game): bringing the panel in turns it on
		private bool isActive = true;
		public int layer;

		public GameObject() : this("New Game Object", true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			transform = t;
			if (inScene)
				Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		public bool active
		{
			get { return isActive; }
			set
			{
				panelHidden = false;
				if (isActive == value)
					return;
				isActive = value;
				Engine.ActiveChanged(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			if (type.Name == "iTween" || type.IsAbstract || type.IsInterface)
				return null;
			return AddComponent(type);
		}

		public Component GetComponent(string type)
		{
			Type t = Engine.TypeByName(type);
			return t == null ? null : GetComponent(t);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType);
		}

		public static GameObject Find(string name)
		{
			GameObject found = null;
			foreach (GameObject go in Engine.objects)
				if (go.name == name && (found == null || go.active && !found.active))
					found = go;
			if (found == null && !Engine.Absent.Contains(name))
				found = new GameObject(name, true) { blank = true };
			return found;
		}
	}
}
