// Stand-in for PathologicalGames PoolManager (PoolManager, SpawnPoolsDict, SpawnPool), in the global namespace.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict
{
	Dictionary<string, SpawnPool> mPools = new Dictionary<string, SpawnPool>();

	public SpawnPool this[string key]
	{
		get
		{
			SpawnPool pool = Find(key);
			if (pool == null) throw new KeyNotFoundException("No SpawnPool named " + key);
			return pool;
		}
		set { mPools[key] = value; }
	}

	public bool ContainsKey(string poolName)
	{
		return Find(poolName) != null;
	}

	// A pool whose poolName was set after its Awake is found among the active pools.
	SpawnPool Find(string key)
	{
		SpawnPool pool;
		if (mPools.TryGetValue(key, out pool) && pool != null) return pool;
		foreach (Object o in Object.FindObjectsOfType(typeof(SpawnPool)))
		{
			if (((SpawnPool)o).poolName == key) return mPools[key] = (SpawnPool)o;
		}
		return null;
	}

	internal void Remove(SpawnPool pool)
	{
		SpawnPool cur;
		if (mPools.TryGetValue(pool.poolName, out cur) && (object)cur == pool) mPools.Remove(pool.poolName);
	}
}

// A pool registers under poolName (default: its object's name) while it exists.
// Instances live under the pool's transform; despawned ones are inactive and reused for the same prefab.
public class SpawnPool : MonoBehaviour
{
	public string poolName = "";
	List<Transform> mSpawned = new List<Transform>();
	List<Transform> mDespawned = new List<Transform>();
	Dictionary<Transform, Transform> mPrefabOf = new Dictionary<Transform, Transform>();

	void Awake()
	{
		if (string.IsNullOrEmpty(poolName)) poolName = name;
		PoolManager.Pools[poolName] = this;
	}

	void OnDestroy()
	{
		PoolManager.Pools.Remove(this);
	}

	public Transform Spawn(Transform prefab)
	{
		return Spawn(prefab, prefab.position, prefab.rotation);
	}

	// Reuses a despawned instance of prefab or clones it, places it, activates it, then sends OnSpawned.
	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		Transform inst = null;
		mDespawned.RemoveAll(delegate(Transform t) { return t == null; });
		foreach (Transform t in mDespawned)
		{
			if (mPrefabOf[t] == prefab)
			{
				inst = t;
				break;
			}
		}
		if (inst != null)
		{
			mDespawned.Remove(inst);
		}
		else
		{
			inst = ((GameObject)Object.Instantiate(prefab.gameObject, pos, rot)).transform;
			mPrefabOf[inst] = prefab;
		}
		inst.parent = transform;
		inst.position = pos;
		inst.rotation = rot;
		mSpawned.Add(inst);
		inst.gameObject.SetActive(true);
		inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return inst;
	}

	public void Despawn(Transform instance)
	{
		if (!mSpawned.Remove(instance))
		{
			Debug.Log("SpawnPool " + poolName + ": " + (instance != null ? instance.name : "null") + " was not spawned here");
			return;
		}
		mDespawned.Add(instance);
		instance.gameObject.SetActive(false);
	}

	public void DespawnAll()
	{
		foreach (Transform t in mSpawned.ToArray())
		{
			if (t != null) Despawn(t);
		}
		mSpawned.Clear();
	}
}
