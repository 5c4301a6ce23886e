// Stand-in for the joystick package's VariableJoystick: with no touch screen here, the stick reads
// the "Horizontal" and "Vertical" axes that the host sets. Not the package's code.
using UnityEngine;

public class VariableJoystick : MonoBehaviour
{
    public float Horizontal => Input.GetAxis("Horizontal");
    public float Vertical => Input.GetAxis("Vertical");
}
