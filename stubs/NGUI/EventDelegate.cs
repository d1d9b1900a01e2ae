// Small working replacement of the UI widget kit (NGUI EventDelegate, UIButton, BetterList), written from its callers.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A callback kept in a widget's event list: a delegate, or a target's public method as the editor sets it.</summary>
public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() { }

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute()
	{
		if (mCallback != null) mCallback();
		else if (target != null)
		{
			// Parameters the editor leaves unset are passed as null (a value type's default).
			MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);
			m.Invoke(target, new object[m.GetParameters().Length]);
		}
	}

	/// <summary>Runs each delegate of the list (those added meanwhile wait for the next time).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray()) if (d != null) d.Execute();
	}

	/// <summary>Adds the callback unless the list has it already.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (var d in list) if (d.mCallback == callback) return d;
		var ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	/// <summary>Makes the callback the list's only one.</summary>
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}
}

/// <summary>A button: a click runs its onClick list, with current set to this button.</summary>
public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		current = this;
		try { EventDelegate.Execute(onClick); } finally { current = null; }
	}
}

/// <summary>A growing array with a public size.</summary>
public class BetterList<T>
{
	T[] mBuffer = new T[8];
	public int size = 0;

	public T this[int i] { get { return mBuffer[i]; } set { mBuffer[i] = value; } }

	public void Add(T item)
	{
		if (size == mBuffer.Length) Array.Resize(ref mBuffer, size * 2);
		mBuffer[size++] = item;
	}

	public bool Contains(T item) { return Array.IndexOf(mBuffer, item, 0, size) >= 0; }
}
