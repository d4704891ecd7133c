// Stand-in for the outside object pool: Spawn on a prefab gives an instance of it there.
using UnityEngine;

public static class Pool
{
    public static Transform Spawn(this Transform prefab, Vector3 position, Quaternion rotation)
    {
        return Object.Instantiate(prefab, position, rotation);
    }
}
