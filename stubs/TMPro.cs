// Stand-in for the TextMesh Pro package (TMPro): a text component that holds its text. Not the
// package's code.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; } = "";
    }
}
