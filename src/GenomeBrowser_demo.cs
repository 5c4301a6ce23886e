using UnityEngine;

public class GenomeBrowser_demo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void EnableObject(GameObject obj){
        obj.SetActive(true);
    }
}
