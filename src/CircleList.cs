/*
 * Hands out stored transforms in a ring: GetForward returns the current item and then advances,
 * while GetBackword steps back first and then returns, so a forward call followed by a backward
 * call yields the same item.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircleList
{
	private int _front;
	private List<Transform> _itemList = new List<Transform>();
	
	public void Add(Transform tm)
	{
		_itemList.Add(tm);
	}
	
	public Transform GetForward()
	{
		Transform item = _itemList[_front];
		if(++_front >= _itemList.Count)
		{
			_front = 0;
		}
		return item;
	}
	
	public Transform GetBackword()
	{
		if(--_front < 0)
		{
			_front = _itemList.Count - 1;
		}
		return _itemList[_front];
	}
	
	public void Clear()
	{
		_itemList.Clear();
		_front = 0;
	}
}
