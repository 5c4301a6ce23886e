using UnityEngine;

/// <summary>
/// At scene start, calls CacheAll on the CacheManager component of the linked object.
/// </summary>
public class RootManager : MonoBehaviour
{
    public GameObject CacheManager;
    // Start is called before the first frame update
    void Start()
    {
        CacheManager.GetComponent<CacheManager>().CacheAll();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
