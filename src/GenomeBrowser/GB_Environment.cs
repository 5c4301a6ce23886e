/*
 * Holds a scene-wide reference to the GB_User. The first instance to Awake becomes Instance, later
 * instances only log a warning, and the reference is cleared on application quit.
 */
using UnityEngine;

namespace GenomeBrowser
{
    public class GB_Environment : MonoBehaviour
    {
        private static GB_Environment s_instance;
        public static GB_Environment Instance
        {
            get { return s_instance; }
        }

        public GB_User User;

        // Singleton
        void Awake()
        {
            if (s_instance == null)
            {
                s_instance = this;
            }
            else
            {
                Debug.LogWarning("Another instance of GB_Environment exists.");
            }
        }
        void OnApplicationQuit() {
            s_instance = null;
        }

    }
}
