// The host's dump command: the level, the time, the UIPanelManager's current panel, every active object as an
// indented tree (position, components, texts, button state, colour alpha), and the labels OnGUI drew.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

static class Dump
{
	public static void Print()
	{
		// FindObjectOfType gives null when no UIPanelManager exists, so the header then reads
		// "panel none" instead of failing.
		UIPanelManager panels = (UIPanelManager)UnityEngine.Object.FindObjectOfType(typeof(UIPanelManager));
		UIPanel panel = panels == null ? null : panels.CurrentPanel;
		Console.WriteLine("Dump: level " + Application.loadedLevelName + ", time " + Time.time.ToString("0.00")
			+ ", panel " + (panel == null ? "none" : panel.name));
		// Each root starts at depth 1, so top-level objects are indented by two spaces under the
		// header line.
		foreach (GameObject go in Engine.Roots)
			Tree(go, 1);
		// The GUI line is written only when at least one label was drawn.
		if (GUI.Drawn.Count > 0)
			Console.WriteLine("GUI: " + string.Join(" | ", GUI.Drawn));
	}

	// an inactive object is shown (marked) only when an active object is below it
	static bool Shown(GameObject go)
	{
		// Any stops at the first active descendant it finds, and the recursion reaches every level
		// below, not only direct children.
		return go.active || go.transform.Cast<Transform>().Any(t => Shown(t.gameObject));
	}

	static void Tree(GameObject go, int depth)
	{
		// Returning here drops the whole subtree, because children are reached only through the
		// recursion at the end.
		if (!Shown(go))
			return;
		Vector3 p = go.transform.position;
		// Indent is two spaces per level: depth 3 gives six spaces before the name.
		StringBuilder line = new StringBuilder(new string(' ', depth * 2) + go.name + (go.active ? string.Empty : " (inactive)"));
		line.Append(" (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")");
		// The checks below are separate ifs, so a component matching several of these types gets
		// each matching detail appended in turn.
		foreach (Component c in Engine.ComponentsOf(go))
		{
			if (c is Transform)
				continue;
			line.Append(" " + c.GetType().Name);
			if (c is SpriteText)
				line.Append(Text(((SpriteText)c).Text) + Alpha(((SpriteText)c).color));
			if (c is UIButton)
				line.Append(Text(((UIButton)c).Text) + (((UIButton)c).controlIsEnabled ? string.Empty : " disabled"));
			if (c is SpriteRoot)
				line.Append(Alpha(((SpriteRoot)c).color));
			if (c is TextMesh)
				line.Append(Text(((TextMesh)c).text));
			if (c is UIRadioBtn)
				line.Append(Text(((UIRadioBtn)c).Text) + (((UIRadioBtn)c).Value ? " on" : string.Empty));
			if (c is UITextField)
				line.Append(Text(((UITextField)c).Text));
			if (c is UIStateToggleBtn)
				line.Append(" " + ((UIStateToggleBtn)c).states[((UIStateToggleBtn)c).StateNum]);
			if (c is UISlider)
				line.Append(" " + F(((UISlider)c).Value));
			if (c is AudioSource && ((AudioSource)c).isPlaying)
				line.Append(" playing " + ((AudioSource)c).clip.name + " volume " + F(((AudioSource)c).volume));
		}
		// Only the local z angle is printed, and only when it is nonzero.
		if (go.transform.localEulerAngles.z != 0f)
			line.Append(" rot " + F(go.transform.localEulerAngles.z));
		Console.WriteLine(line);
		foreach (Transform child in go.transform)
			Tree(child.gameObject, depth + 1);
	}

	static string Text(string text)
	{
		// Null or empty text adds nothing; carriage returns are dropped and line feeds become a
		// literal backslash-n so each object stays on one output line, e.g. "A\r\nB" becomes
		// "A\nB" in quotes.
		return string.IsNullOrEmpty(text) ? string.Empty : " \"" + text.Replace("\r", string.Empty).Replace("\n", "\\n") + "\"";
	}

	static string Alpha(Color color)
	{
		// Exact comparison with 1: a colour with alpha 0.5 adds " alpha 0.5", full opacity adds
		// nothing.
		return color.a == 1f ? string.Empty : " alpha " + F(color.a);
	}

	static string F(float value)
	{
		// At most two decimals with trailing zeros dropped: 3.14159 prints as 3.14 and 2.0 as 2.
		return value.ToString("0.##");
	}
}
