/*
 * Has an empty body, so on a GameObject it adds no behaviour beyond MonoBehaviour's own.
 */
using UnityEngine;

public class GV_DataPanelManager : MonoBehaviour
{
}
