/*
 * Pooled edge indicator for a world x position (xPos, set from outside). It finds the object
 * tagged Player lazily and compares x values. Once the gap passes 6 units it shows the left or
 * right arrow and slides vertically with distance; otherwise both arrows are hidden.
 */
using UnityEngine;

public class UIItemGuide : MonoBehaviour
{
    const float min = 6.0f;
    const float max = 25.0f;
    /// <summary>
    /// Maps the 6 to 25 distance range onto 450 UI units, about 23.7 per world unit.
    /// </summary>
    const float factor = 450.0f / (max - min);
    
    [HideInInspector]
    public Transform cachedTransform;
    
    Transform _player;

    GameObject _left;
    GameObject _right;
    
    [HideInInspector]
    public float xPos;

    void Awake()
    {
        cachedTransform = transform;
        _left = cachedTransform.FindChild("left").gameObject;
        _right = cachedTransform.FindChild("right").gameObject;
    }
    
    void OnEnable()
    {
        _left.SetActive(false);
        _right.SetActive(false);
    }
    
	void Update ()
    {
        // Searches every frame until a Player-tagged object exists; the frame that finds it still
        // returns without positioning.
        if (_player == null)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                _player = player.transform;
            }
            return;
        }

        
        float x = xPos - _player.position.x;
        float dist = Mathf.Abs(x);
        if (dist > min)
        {
            // Distance 6 gives -200 and distance 25 gives 250; beyond 25 the value keeps growing.
            float value = (dist - min) * factor - 200.0f;
            // A negative x means xPos lies left of the player.
            if (x < 0.0f)
            {
                _left.SetActive(true);
                _right.SetActive(false);
            }
            else
            {
                _left.SetActive(false);
                _right.SetActive(true);
            }
            
            cachedTransform.localPosition = new Vector3(0, value);
        }
        else
        {
            _left.SetActive(false);
            _right.SetActive(false);
        }
	}

    void OnItemDestroy()
    {
        // Returns this transform to the GUI pool instead of destroying it.
        PoolManager.Pools["GUI"].Despawn(cachedTransform);
    }
}
