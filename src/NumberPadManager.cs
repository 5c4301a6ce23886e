using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Edits an InputField from on-screen keypad buttons.
/// </summary>
public class NumberPadManager : MonoBehaviour
{

    public Text inputTextField;
    public InputField inputField;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Appends any string as given, with no digit check.
    /// </summary>
    public void UpdateInputField(string c) { inputField.text += c; }

    public void ClearTextField() { inputField.text = ""; }
    public void DeleteTextField() {
        // On an empty field this does nothing rather than throw.
        if (inputField.text.Length > 0)
        {
            inputField.text = inputField.text.Remove(inputField.text.Length - 1);
        }
    }
}
