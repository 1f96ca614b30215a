/*
 * Passes messages between the multiplayer scripts by message type: every handler subscribed to a
 * type gets each message of that type invoked after it subscribed.
 */
using System;
using System.Collections.Generic;

public static class StaticEventDispatcher
{
	private static Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();

	public static void Subscribe<T>(Action<T> handler)
	{
		Delegate current;
		handlers.TryGetValue(typeof(T), out current);
		handlers[typeof(T)] = Delegate.Combine(current, handler);
	}

	public static void Unsubscribe<T>(Action<T> handler)
	{
		Delegate current;
		if (handlers.TryGetValue(typeof(T), out current))
			handlers[typeof(T)] = Delegate.Remove(current, handler);
	}

	public static void Invoke<T>(T message)
	{
		Delegate current;
		if (handlers.TryGetValue(typeof(T), out current) && current != null)
			((Action<T>)current)(message);
	}
}
