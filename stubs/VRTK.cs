// Stand-in for the VRTK virtual-reality toolkit: the components the scripts look up, empty, since
// no headset or controller is attached here. Not the toolkit's code.
using UnityEngine;

namespace VRTK
{
    public class VRTK_ControllerEvents : MonoBehaviour { }
    public class VRTK_Pointer : MonoBehaviour { }
    public class VRTK_StraightPointerRenderer : MonoBehaviour { }
    public class VRTK_UICanvas : MonoBehaviour { }
}
