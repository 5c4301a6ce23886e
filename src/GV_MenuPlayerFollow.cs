using UnityEngine;

public class GV_MenuPlayerFollow : MonoBehaviour
{
    private float followSpeed = 10;
    public GameObject Player;

    // Start is called before the first frame update
    void Start()
    {
        Player = GenomeManager.Instance.Player.gameObject;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Player != null)
        {
        // The lerp factor is scaled by frame time, so each frame closes deltaTime × 10 of the gap.
        // At 60 fps that is about 17%.
        transform.position = Vector3.Lerp(transform.position, Player.transform.position, Time.deltaTime * followSpeed);
        }
    }
}
