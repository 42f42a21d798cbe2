using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of reusable objects, kept by the name they were requested with (an object may rename
/// itself). Pooled objects wait inactive under parent.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;

    public GameObject parent;

    private readonly Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();
    private readonly Dictionary<string, GameObject> empties = new Dictionary<string, GameObject>();
    private GameObject holder;

    void Awake()
    {
        instance = this;
        if (parent == null)
            parent = gameObject;
    }

    /// <summary>
    /// Adds inactive objects made from Resources/name until the pool of that name holds count free ones.
    /// </summary>
    public void AddObjects(string name, int count)
    {
        List<GameObject> pool = GetPool(name);
        for (int free = pool.FindAll(go => !go.activeSelf).Count; free < count; free++)
            pool.Add(Create(name));
    }

    public GameObject GetObject(string name)
    {
        GameObject go = TakeOrCreate(name);
        go.SetActive(true);
        return go;
    }

    public GameObject GetObject(string name, Vector3 position, Quaternion rotation)
    {
        GameObject go = TakeOrCreate(name);
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// An empty object of that name, the same one for the same name while it exists.
    /// </summary>
    public GameObject GetObject_Empty(string name)
    {
        GameObject go;
        if (!empties.TryGetValue(name, out go))
        {
            go = new GameObject(name);
            empties[name] = go;
        }
        return go;
    }

    private List<GameObject> GetPool(string name)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(name, out pool))
        {
            pool = new List<GameObject>();
            pools.Add(name, pool);
        }
        return pool;
    }

    // An inactive pooled object, or a new one kept under parent; returned still inactive.
    private GameObject TakeOrCreate(string name)
    {
        List<GameObject> pool = GetPool(name);
        GameObject go = pool.Find(o => !o.activeSelf);
        if (go == null)
        {
            go = Create(name);
            pool.Add(go);
        }
        return go;
    }

    // A new inactive object under parent. It is made under an inactive holder, so its Awake and
    // OnEnable wait until it is first activated.
    private GameObject Create(string name)
    {
        if (holder == null)
        {
            holder = new GameObject("pool_holder");
            holder.SetActive(false);
        }
        GameObject go = Instantiate(Resources.Load(name) as GameObject, holder.transform);
        go.SetActive(false);
        go.transform.parent = parent.transform;
        return go;
    }
}
