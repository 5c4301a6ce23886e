using UnityEngine;

/// <summary>
/// Holds a CacheManager reference. Start and Update are empty, so this component has no
/// behaviour.
/// </summary>
public class CacheTest : MonoBehaviour
{
    public CacheManager cacheManager;

    void Start()
    {
    }

    void Update()
    {

    }
}
