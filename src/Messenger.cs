/*
 * Passes messages by name between the game's parts. A broadcast calls every listener of that
 * message in the order in which they were added; a message that nobody listens to does nothing.
 * Cleanup removes every listener.
 */
using System;
using System.Collections.Generic;

public static class Messenger {
	static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	static void Add(string eventType, Delegate handler) {
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = Delegate.Combine(d, handler);
	}

	public static void AddListener(string eventType, Callback handler) {
		Add(eventType, handler);
	}

	public static void AddListener<T>(string eventType, Callback<T> handler) {
		Add(eventType, handler);
	}

	public static void AddListener<T, U>(string eventType, Callback<T, U> handler) {
		Add(eventType, handler);
	}

	public static void Broadcast(string eventType) {
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d))
			((Callback)d)();
	}

	public static void Broadcast<T>(string eventType, T arg1) {
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d))
			((Callback<T>)d)(arg1);
	}

	public static void Broadcast<T, U>(string eventType, T arg1, U arg2) {
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d))
			((Callback<T, U>)d)(arg1, arg2);
	}

	public static void Cleanup() {
		eventTable.Clear();
	}
}
