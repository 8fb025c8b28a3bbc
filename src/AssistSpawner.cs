/*
 * Spawns a named resource prefab through the "Particle" pool at each element's time and local
 * offset, in array order, then deactivates its object.
 */
using UnityEngine;

[System.Serializable]
public class AssistElement
{
    public float spawnTime;
	public Vector3 offset;
}

public class AssistSpawner : MonoBehaviour {

	public string prefab;
	public AssistElement[] elements;

	private AssistElement _curElement;
	private int _pointer;
	private float _elapsedTime;

	void OnEnable()
	{
		_elapsedTime = 0;
		_pointer = 0;
		NextElement();
	}

	void Update () {
	    _elapsedTime += Time.deltaTime;
		// Times count from enabling, not from the last spawn; a null spawn keeps the element
		// current, so it is retried next frame.
		if(_elapsedTime > _curElement.spawnTime) {
			GameObject go = Resources.Load(prefab) as GameObject;
			Transform tr = PoolManager.Pools["Particle"].Spawn(go.transform);

			if(tr != null)
			{
				tr.position = transform.TransformPoint(_curElement.offset);
				NextElement();
			}
		}
	}

	void NextElement()
	{
		if(_pointer < elements.Length)
			_curElement = elements[_pointer++];
		else
			gameObject.SetActive(false);
	}
}
