/*
 * Recycles instances of T in a ring, where GetItem returns the item at the pointer and advances
 * it. A new instance is created with T's parameterless constructor only when the used count equals
 * the item count. RemoveItem only lowers the used count, never below zero, without naming which
 * item was released.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CirclePool<T>
{
	List<T> _itemList ;
	
	private int _pointer;
	private int _usedCount;
	
	public CirclePool(int capacity)
	{
		_itemList = new List<T>(capacity);
	}
	
	public T GetItem()
	{
		Debug.Log("T="+typeof(T).Name+" _usedCount="+_usedCount+" Count="+_itemList.Count);
		if(_usedCount == _itemList.Count)
		{
			if(_pointer == 0)
			{
				_itemList.Add((T)Activator.CreateInstance(typeof(T)));
				_pointer = _itemList.Count - 1;
			}
			else
			{
				// Inserting at the pointer puts the new item where the next read happens, so it is
				// returned at once and older items shift one slot later.
				_itemList.Insert(_pointer, (T)Activator.CreateInstance(typeof(T)));
			}
		}
		
		T rt =_itemList[_pointer++];
		
		if(_pointer >= _itemList.Count)
		{
			_pointer = 0;
		}
		
		_usedCount++;
		
		return rt;
	}
	
	public void RemoveItem()
	{
		_usedCount = Mathf.Max(0, _usedCount - 1);
	}
}
