using UnityEngine;

/// <summary>
/// Keeps the file-system menu that is shown now.
/// </summary>
public class GB_OpenFileSystem : MonoBehaviour
{
    public GameObject fileSystemMenu;
}
