using UnityEngine;

/// <summary>
/// Both callbacks are empty, so attaching this component adds no behaviour.
/// </summary>
public class OrganizationScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
