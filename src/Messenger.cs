/*
 * Routes named events to callbacks with zero to three arguments, keeping one delegate per event
 * name in the table read from MessengerInternal.eventTable. Adding and removing first pass through
 * MessengerInternal hooks, then rewrite the table entry. Broadcast calls its hook with a mode,
 * looks the name up, and invokes the stored delegate only if it has the exact callback type of the
 * class used.
 */
using System;
using System.Collections.Generic;

public static class Messenger
{
	// Internal message system. It's internal because we don't want other classes to use it by accident without the MessengerMode
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	// No parameters
	public static void AddListener(string eventType, Callback handler)
	{
		// Reading eventTable[eventType] throws if the key is absent, so the entry must exist once
		// OnListenerAdding returns.
		MessengerInternal.OnListenerAdding(eventType, handler);
		// Delegate.Combine appends to the invocation list, so registering the same handler twice
		// makes one broadcast call it twice.
		eventTable[eventType] = Delegate.Combine(eventTable[eventType], handler);
	}

	public static void RemoveListener(string eventType, Callback handler) 
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);	   
		// Delegate.Remove drops only the last matching occurrence; removing the final handler
		// leaves a null delegate.
		eventTable[eventType] = Delegate.Remove(eventTable[eventType], handler);
		MessengerInternal.OnListenerRemoved(eventType);
	}

	public static void Broadcast(string eventType) 
	{
		// Callers that accept having no listener, as elsewhere in this program, pass
		// MessengerMode.DONT_REQUIRE_LISTENER to the overload below instead.
		Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, MessengerMode mode) 
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		Delegate d;
		// An unknown name invokes nothing at this point.
		if (eventTable.TryGetValue(eventType, out d))
		{
			// The as cast yields null when the stored delegate has another signature, e.g. a
			// Callback<bool> registered under a name broadcast with no argument, which takes the
			// throw branch.
			Callback callback = d as Callback;
						
			if (callback != null)
			{
				callback();
			}
			else 
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}

}

/// <summary>
/// One-argument variant of the same add, remove and broadcast steps; its handlers are only invoked
/// by a Broadcast through Messenger&lt;T&gt; with the same T.
/// </summary>
static public class Messenger<T>
{
	// Internal message system. It's internal because we don't want other classes to use it by accident without the MessengerMode
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	// Single parameter
	static public void AddListener(string eventType, Callback<T> handler) 
	{
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = Delegate.Combine(eventTable[eventType], handler);
	}

	static public void RemoveListener(string eventType, Callback<T> handler) 
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = Delegate.Remove(eventTable[eventType], handler);
		MessengerInternal.OnListenerRemoved(eventType);
	}

	static public void Broadcast(string eventType, T arg1) 
	{
		Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
	}

	static public void Broadcast(string eventType, T arg1, MessengerMode mode) 
	{
		MessengerInternal.OnBroadcasting(eventType, mode);	
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d)) 
		{
			// Callback<T> for a different T is a distinct delegate type, so a Callback<int> stored
			// under the name fails this cast for Messenger<float>.
			Callback<T> callback = d as Callback<T>;
			
			if (callback != null) 
			{
				callback(arg1);
			} 
			else 
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}

// Two parameters
static public class Messenger<T, U> 
{
	// Internal message system. It's internal because we don't want other classes to use it by accident without the MessengerMode
	private static Dictionary<string,Delegate> eventTable = MessengerInternal.eventTable;

	/// <summary>
	/// Two-argument variant; the handler's T and U must match those Broadcast is called with.
	/// </summary>
	static public void AddListener(string eventType, Callback<T, U> handler) 
	{
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = Delegate.Combine(eventTable[eventType], handler);
	}

	static public void RemoveListener(string eventType, Callback<T, U> handler) 
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = Delegate.Remove(eventTable[eventType], handler);
		MessengerInternal.OnListenerRemoved(eventType);
	}

	static public void Broadcast(string eventType, T arg1, U arg2) 
	{
		Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
	}

	static public void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode) 
	{
		MessengerInternal.OnBroadcasting(eventType, mode);	
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d)) 
		{
			Callback<T, U> callback = d as Callback<T, U>;
			
			if (callback != null) 
			{
				callback(arg1, arg2);
			} 
			else 
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}

// Three parameters
static public class Messenger<T, U, V>
{
	// Internal message system. It's internal because we don't want other classes to use it by accident without the MessengerMode
	static private Dictionary<string,Delegate> eventTable = MessengerInternal.eventTable;
	
	/// <summary>
	/// Three-argument variant built the same way as the others.
	/// </summary>
	static public void AddListener(string eventType, Callback<T, U, V> handler) 
	{
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = Delegate.Combine(eventTable[eventType], handler);
	}
	
	static public void RemoveListener(string eventType, Callback<T, U, V> handler) 
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = Delegate.Remove(eventTable[eventType], handler);
		MessengerInternal.OnListenerRemoved(eventType);
	}
	
	static public void Broadcast(string eventType, T arg1, U arg2, V arg3) 
	{
		Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
	}
	
	static public void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode) 
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d)) 
		{
			Callback<T, U, V> callback = d as Callback<T, U, V>;
			
			if (callback != null) 
			{
				callback(arg1, arg2, arg3);
			} 
			else 
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}

}
