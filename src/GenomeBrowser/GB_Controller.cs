/*
 * Caches, at Start, the VRTK pointer, straight pointer renderer and controller events components
 * from the same GameObject; RequireComponent ensures the controller events component exists.
 */
using UnityEngine;
using UnityEngine.Serialization;
using VRTK;

namespace GenomeBrowser
{
    [RequireComponent(typeof(VRTK_ControllerEvents))]
    public class GB_Controller : MonoBehaviour
	{

		VRTK.VRTK_StraightPointerRenderer pointerRenderer;
		VRTK.VRTK_Pointer pointer;
		VRTK.VRTK_ControllerEvents controllerEvents;

		// Use this for initialization
		void Start()
		{
			pointer = GetComponent<VRTK.VRTK_Pointer>();
			pointerRenderer = GetComponent<VRTK.VRTK_StraightPointerRenderer>();
			controllerEvents = GetComponent<VRTK.VRTK_ControllerEvents>();
		}

	}


}
