// Stand-in for the Messenger asset: a static event hub. Listeners are the game's Callback delegates
// (Callbacks.cs); a broadcast that nobody hears throws BroadcastException.
using System;
using System.Collections.Generic;

public static class Messenger {
	static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public class BroadcastException : Exception {
		public BroadcastException(string msg) : base(msg) { }
	}

	public class ListenerException : Exception {
		public ListenerException(string msg) : base(msg) { }
	}

	static void OnListenerAdding(string eventType, Delegate listenerBeingAdded) {
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d) && d != null && d.GetType() != listenerBeingAdded.GetType())
			throw new ListenerException(string.Format("Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}", eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
	}

	static Delegate Listeners(string eventType) {
		Delegate d;
		if (!eventTable.TryGetValue(eventType, out d) || d == null)
			throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but no listener found.", eventType));
		return d;
	}

	public static void AddListener(string eventType, Callback handler) {
		OnListenerAdding(eventType, handler);
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = (Callback)d + handler;
	}

	public static void AddListener<T>(string eventType, Callback<T> handler) {
		OnListenerAdding(eventType, handler);
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = (Callback<T>)d + handler;
	}

	public static void Broadcast(string eventType) {
		Callback callback = Listeners(eventType) as Callback;
		if (callback == null) throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventType));
		callback();
	}

	public static void Broadcast<T>(string eventType, T arg1) {
		Callback<T> callback = Listeners(eventType) as Callback<T>;
		if (callback == null) throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventType));
		callback(arg1);
	}

	// Forgets every listener: MessengerHelper calls it when a level loads.
	public static void Cleanup() {
		// This clears every event. The asset's Cleanup keeps events marked as permanent, but this
		// stub has no such marks.
		eventTable.Clear();
	}
}
