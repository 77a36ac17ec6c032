// Stand-in for NGUI (Tasharen Entertainment): buttons, toggles and the EventDelegate they run.
// NGUI's input sends the `OnClick` message (GameObject.SendMessage) to the tapped object; these react to it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A call to a named method of a MonoBehaviour, kept by reference so a copied prefab points at its copy.</summary>
[Serializable]
public class EventDelegate
{
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	/// <summary>Calls the method (public or not, declared on the target's class or a base) if the target still exists.</summary>
	public bool Execute()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		for (Type type = mTarget.GetType(); type != null; type = type.BaseType) {
			MethodInfo method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method == null) continue;
			try { method.Invoke(mTarget, null); }
			catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
			return true;
		}
		Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
		return false;
	}

	/// <summary>Runs every delegate of the list in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++) {
			EventDelegate del = list[i];
			if (del != null) del.Execute();
		}
	}

	public override string ToString() { return (mTarget != null ? mTarget.GetType().Name : "null") + "/" + mMethodName; }
}

/// <summary>Runs its onClick delegates on a click, unless it is disabled (isEnabled false, or the component off).
/// While they run, `current` is the clicked button.</summary>
public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] bool mIsEnabled = true;

	public bool isEnabled { get { return enabled && mIsEnabled; } set { mIsEnabled = value; } }

	protected virtual void OnClick()
	{
		if (!isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); } finally { current = null; }
	}
}

/// <summary>An on/off switch; toggles of the same non-zero group are exclusive and a click only turns one on.</summary>
public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mIsActive;

	public bool value { get { return mIsActive; } set { Set(value); } }

	public void Set(bool state)
	{
		if (state == mIsActive) return;
		mIsActive = state;
		if (state && group != 0) {
			foreach (UIToggle other in list.ToArray())
				if (other != this && other != null && other.group == group && other.mIsActive) other.Set(false);
		}
		EventDelegate.Execute(onChange);
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void OnClick()
	{
		if (!enabled) return;
		if (group != 0) value = true; else value = !value;
	}
}
