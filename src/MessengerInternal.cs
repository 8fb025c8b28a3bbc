/*
 * Keeps one delegate per event name in a shared static table and, around adding, removing and
 * broadcasting, checks that every listener of an event has the same delegate type and that a
 * required event has a listener.
 */
using System;
using System.Collections.Generic;

// The event table and checks shared by Messenger and Messenger<...>.
static public class MessengerInternal
{
	static public Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	static public readonly MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;

	static public void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
	{
		Delegate d;
		if (!eventTable.TryGetValue(eventType, out d))
		{
			// A new event gets a null entry, so the key exists for the caller to fill.
			// OnListenerRemoved drops the key again while its entry is still null.
			eventTable.Add(eventType, null);
		}
		else if (d != null && d.GetType() != listenerBeingAdded.GetType())
		{
			// The check compares exact runtime delegate types, so Action<int> and Action<string>
			// on the same event name clash.
			throw new Exception("Adding a listener with signature " + listenerBeingAdded.GetType().Name + " for event \"" + eventType + "\" that has listeners with signature " + d.GetType().Name);
		}
	}

	static public void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
	{
	}

	static public void OnListenerRemoved(string eventType)
	{
		if (eventTable[eventType] == null)
		{
			eventTable.Remove(eventType);
		}
	}

	static public void OnBroadcasting(string eventType, MessengerMode mode)
	{
		if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
		{
			throw new Exception("Broadcasting event \"" + eventType + "\" with no listener");
		}
	}

	static public Exception CreateBroadcastSignatureException(string eventType)
	{
		return new Exception("Broadcasting event \"" + eventType + "\" with a signature its listeners do not have");
	}
}
