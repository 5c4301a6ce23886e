using UnityEngine;

/// <summary>
/// At scene start, calls CALAll on the CacheManager component of the linked object.
/// </summary>
public class RootManager : MonoBehaviour
{
    public GameObject CacheManager;
    // Start is called before the first frame update
    void Start()
    {
        CacheManager.GetComponent<CacheManager>().CALAll();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
