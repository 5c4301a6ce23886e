using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen log with a growing history text and a single latest-line text.
/// </summary>
public class LogSystem : MonoBehaviour
{
    public Text log;
    public Text logLine;
    public ScrollRect scrollRect;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Appends without trimming, so the text keeps growing for the whole session.
    /// </summary>
    public void Log(string txt){
        log.text = log.text + "\n" + txt;
    }

    public void LogLine(string txt) { 
        logLine.text = txt;
        // Sets an upward scroll velocity so the view moves when a new line arrives.
        scrollRect.velocity = new Vector2(0, 2000);
    }

    public void Clear() { log.text = ""; logLine.text = "Cleared Logs"; }
}
