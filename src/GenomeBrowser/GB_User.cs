/*
 * An empty MonoBehaviour in the GenomeBrowser namespace that declares no members of its own.
 */
using UnityEngine;

namespace GenomeBrowser
{
    public class GB_User : MonoBehaviour
    {
    }
}
