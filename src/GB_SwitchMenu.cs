/*
 * Registers this menu as the active file system and main menu when enabled, and hands over to
 * another menu at the same pose.
 */
using UnityEngine;

public class GB_SwitchMenu : MonoBehaviour
{
    public GB_OpenFileSystem mainMenu;

    private void OnEnable()
    {
        mainMenu.fileSystemMenu = gameObject;
        GenomeManager.Instance.GV_MainMenu.MainMenu = gameObject;
    }

    /// <summary>
    /// switches Menu
    /// </summary>
    /// <param name="nextMenu"></param>
    public void switchMenu(GameObject nextMenu)
    {
        // The next menu is activated before this one is hidden, so its own OnEnable runs first.
        nextMenu.SetActive(true);
        // set menu to correct position
        nextMenu.transform.position = gameObject.transform.position;
        nextMenu.transform.rotation = gameObject.transform.rotation;
        gameObject.SetActive(false);
    }
}
