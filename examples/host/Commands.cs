// The host's input and screen: takes the typed commands (tap, press, release, drag, touch, wait,
// show, quit) and turns them into the messages NGUI and EasyTouch would send, or into frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class Commands {

	/// <summary>Paced runs follow the wall clock (the command line); tests run frames unpaced.</summary>
	public bool paced;
	public Action<string> output = Console.WriteLine;

	/// <summary>Runs one command line; returns false on quit.</summary>
	public bool run(string line) {
		// Splitting on a null separator array splits on any whitespace, and RemoveEmptyEntries
		// drops runs of spaces, so "tap   shop" gives exactly two words.
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # count as comments: nothing runs, and true keeps
		// the input loop going.
		if (words.Length == 0 || words[0].StartsWith("#")) {
			return true;
		}
		switch (words[0]) {
			case "quit":
				return false;
			case "wait":
				// A bare "wait" runs one second and "wait 2.5" runs 2.5 seconds. Like show, it
				// does not reach the Engine.Step at the end of this method.
				Engine.Run(words.Length > 1 ? number(words[1]) : 1f, paced);
				return true;
			case "show":
				// With no path, show gets null and describes every root. With a path, find throws
				// an ArgumentException when nothing active matches.
				output(show(words.Length > 1 ? find(words[1]) : null));
				return true;
		}
		// Each command past this point needs a PATH. The check runs before find, so a bare "tap"
		// gets the usage text.
		if (words.Length < 2) {
			throw new ArgumentException("usage: " + words[0] + " PATH");
		}
		GameObject target = find(words[1]);
		// NGUI sends no touch to a disabled button (its collider is off): tap, press and drag do nothing on it.
		UIButton button = target.GetComponent<UIButton>();
		// The early return also skips the Engine.Step below, so a blocked tap, press or drag
		// advances no frame. release and touch are let through.
		if (button != null && !button.isEnabled && words[0] != "release" && words[0] != "touch") {
			return true;
		}
		switch (words[0]) {
			case "tap":
				// hoveredObject is set before the messages, so scripts that read
				// UICamera.hoveredObject during OnPress or OnClick see this target.
				UICamera.hoveredObject = target;
				// A tap sends press, release and click one after another, all before the single
				// frame stepped at the end.
				send(target, "OnPress", true);
				send(target, "OnPress", false);
				send(target, "OnClick", null);
				break;
			case "press":
				UICamera.hoveredObject = target;
				send(target, "OnPress", true);
				break;
			case "release":
				// release leaves UICamera.hoveredObject as it was.
				send(target, "OnPress", false);
				break;
			case "touch":
				// touch goes to EasyTouch instead of SendMessage, so it reaches EasyTouch
				// listeners and not NGUI handlers.
				EasyTouch.RaiseTouchStart(target);
				break;
			case "drag":
				if (words.Length < 3) {
					throw new ArgumentException("usage: drag PATH TARGET [SECONDS]");
				}
				// The drop object is looked up before any message is sent, so a bad TARGET throws
				// without leaving the dragged object pressed.
				GameObject drop = find(words[2]);
				send(target, "OnPress", true);
				send(target, "OnDragStart", null);
				// Frames run between drag start and drop, 0.5 seconds by default, so "drag a b 2"
				// holds the drag for 2 seconds.
				Engine.Run(words.Length > 3 ? number(words[3]) : 0.5f, paced);
				// The drop object becomes hovered first, and OnDrop gets the dragged object as its
				// value. Drag end and release then go back to the dragged object.
				UICamera.hoveredObject = drop;
				send(drop, "OnDrop", target);
				send(target, "OnDragEnd", null);
				send(target, "OnPress", false);
				break;
			default:
				throw new ArgumentException("unknown command: " + words[0]);
		}
		// One frame is stepped after the messages, so a following show reflects what the handlers
		// changed.
		Engine.Step();
		return true;
	}

	static float number(string text) {
		// Invariant culture means "0.5" parses with a dot whatever the machine's locale is.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void send(GameObject target, string message, object value) {
		if (target != null) {
			// With DontRequireReceiver, an object with no script handling the message is passed
			// over without an error.
			target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The first active object, in hierarchy order, whose name is PATH or whose name and parents'
	/// names end with PATH's slash-separated parts.
	/// </summary>
	public static GameObject find(string path) {
		// Leading and trailing slashes are trimmed, so "/shop/title/" and "shop/title" match
		// alike.
		string[] parts = path.Trim('/').Split('/');
		// Roots are searched in turn and the first match wins, so a match under an earlier root
		// hides one under a later root.
		foreach (GameObject root in Engine.Roots) {
			GameObject found = findIn(root.transform, parts);
			if (found != null) {
				return found;
			}
		}
		throw new ArgumentException("no active object at " + path);
	}

	static GameObject findIn(Transform node, string[] parts) {
		// An inactive node is never matched and its children are never visited, so it hides its
		// whole subtree.
		if (!node.gameObject.activeInHierarchy) {
			return null;
		}
		// Depth first: a node is tested before its children, so a matching ancestor is returned
		// ahead of a matching descendant.
		if (matches(node, parts)) {
			return node.gameObject;
		}
		for (int i = 0; i < node.childCount; i++) {
			GameObject found = findIn(node.GetChild(i), parts);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	/// <summary>A part NAME#N is the Nth active object of that name among its siblings.</summary>
	static bool matches(Transform node, string[] parts) {
		// Parts are compared from the last one upward against the node and then each parent.
		// "shop/title" matches a node named title whose parent is named shop, and ancestors above
		// the first part are not checked.
		for (int i = parts.Length - 1; i >= 0; i--) {
			string[] nameAndIndex = parts[i].Split('#');
			// node becomes null when the path has more parts than the node has ancestors, and the
			// match fails.
			if (node == null || node.name != nameAndIndex[0]) {
				return false;
			}
			if (nameAndIndex.Length > 1 && rank(node) != int.Parse(nameAndIndex[1])) {
				return false;
			}
			node = node.parent;
		}
		return true;
	}

	/// <summary>
	/// Rank is a 1-based count of active same-named siblings up to and including node, and a root
	/// is always 1. With children a, b (inactive), b, b, the third child ranks 1 and the fourth
	/// ranks 2.
	/// </summary>
	static int rank(Transform node) {
		if (node.parent == null) {
			return 1;
		}
		int count = 0;
		for (int i = 0; i < node.parent.childCount; i++) {
			Transform sibling = node.parent.GetChild(i);
			if (sibling.gameObject.activeInHierarchy && sibling.name == node.name) {
				count++;
			}
			if (sibling == node) {
				break;
			}
		}
		return count;
	}

	/// <summary>The screen as text: active objects with what they show, then the GUI labels.</summary>
	public static string show(GameObject from) {
		StringBuilder text = new StringBuilder();
		if (from != null) {
			describe(from.transform, 0, text);
		} else {
			foreach (GameObject root in Engine.Roots) {
				describe(root.transform, 0, text);
			}
		}
		foreach (string label in Engine.GuiLabels) {
			text.Append("gui: ").Append(label).Append('\n');
		}
		// Each line ends with a newline as it is written, so the last one is trimmed off the whole
		// text.
		return text.ToString().TrimEnd('\n');
	}

	static void describe(Transform node, int depth, StringBuilder text) {
		if (!node.gameObject.activeInHierarchy) {
			return;
		}
		// Each level of depth indents the line two more spaces, so a grandchild of a root starts
		// with four spaces.
		text.Append(new string(' ', depth * 2)).Append(node.name);
		// Each component that has something to show adds a bracketed part, in component order, for
		// example: play [sprite play] [disabled].
		foreach (Component component in node.GetComponents<Component>()) {
			string part = describe(component);
			if (part != null) {
				text.Append(" [").Append(part).Append(']');
			}
		}
		text.Append('\n');
		for (int i = 0; i < node.childCount; i++) {
			describe(node.GetChild(i), depth + 1, text);
		}
	}

	static string describe(Component component) {
		// The checks run in order and the first that applies returns. A later, broader case such
		// as UIWidget or UIPanel never sees a component an earlier case took, even when that case
		// returned null.
		if (component is UILabel) {
			return "\"" + ((UILabel)component).text + "\"";
		}
		if (component is UI2DSprite) {
			UI2DSprite sprite = (UI2DSprite)component;
			string part = sprite.sprite2D != null ? "sprite " + sprite.sprite2D.name : null;
			// Fill and alpha are added only below 1, so a plain full sprite reads just "sprite
			// NAME". One at half alpha reads "sprite NAME alpha 0.5".
			if (sprite.fillAmount < 1f) {
				part = (part != null ? part + " " : "") + "fill " + f(sprite.fillAmount);
			}
			if (sprite.alpha < 1f) {
				part = (part != null ? part + " " : "") + "alpha " + f(sprite.alpha);
			}
			return part;
		}
		if (component is UIWidget && ((UIWidget)component).alpha < 1f) {
			return "alpha " + f(((UIWidget)component).alpha);
		}
		if (component is UIPanel && ((UIPanel)component).alpha < 1f) {
			return "alpha " + f(((UIPanel)component).alpha);
		}
		if (component is SpriteRenderer) {
			SpriteRenderer renderer = (SpriteRenderer)component;
			string part = renderer.sprite != null ? "sprite " + renderer.sprite.name : null;
			// Only the alpha of the colour is shown. The tint is left out.
			if (renderer.color.a < 1f) {
				part = (part != null ? part + " " : "") + "alpha " + f(renderer.color.a);
			}
			return part;
		}
		if (component is UIButton && !((UIButton)component).isEnabled) {
			return "disabled";
		}
		if (component is UIToggle && ((UIToggle)component).value) {
			return "on";
		}
		if (component is AudioSource) {
			AudioSource source = (AudioSource)component;
			string part = null;
			// A playing clip and each one-shot in progress are joined with commas, for example
			// "playing NAME loop, effect NAME".
			if (source.isPlaying && source.clip != null) {
				part = "playing " + source.clip.name + (source.loop ? " loop" : "") + (source.mute ? " muted" : "");
			}
			foreach (AudioClip clip in source.playingOneShots) {
				part = (part != null ? part + ", " : "") + "effect " + clip.name;
			}
			return part;
		}
		return null;
	}

	static string f(float value) {
		// "0.##" keeps at most two decimals and drops trailing zeros: 0.5 gives "0.5", 0.333 gives
		// "0.33" and 1 gives "1".
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
