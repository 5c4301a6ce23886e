/*
 * Declares no fields or methods, so it adds nothing beyond MonoBehaviour itself.
 */
using UnityEngine;

public class GB_ArrowsContainer : MonoBehaviour
{
}
