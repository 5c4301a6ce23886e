using UnityEngine;

namespace GenomeBrowser
{
    public class GB_FollowUser : MonoBehaviour
    {
        Transform userTransform;

        // Start is called before the first frame update
        void Start()
        {
            // Relies on GB_Environment's Awake having run and User being assigned.
            userTransform = GB_Environment.Instance.User.transform;
        }

        // Update is called once per frame
        void Update()
        {
            // Copies position only; rotation stays independent of the user.
            gameObject.transform.position = userTransform.position;
        }
    }
}
