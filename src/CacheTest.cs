using UnityEngine;

/// <summary>
/// Holds a GV_CacheManager reference. Start and Update are empty, so this component has no
/// behaviour.
/// </summary>
public class CacheTest : MonoBehaviour
{
    public GV_CacheManager cacheManager;

    void Start()
    {
    }

    void Update()
    {

    }
}
