/*
 * Shared callback delegates taking zero to three generic arguments, plus a wave-skip reward record
 * and a serializable holder for an int array.
 */
using UnityEngine;


public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public struct SkipWaveInfo 
{
	public string waveName;
	public int gold;
	public int point;	
}

[System.Serializable]
public class ArrayIndexes
{
	public int[] indexes;
}
