/*
 * A MonoBehaviour holding a scene object set in the Inspector and a private path string.
 */
using UnityEngine;

public class EtceteraGUIManagerTwo : MonoBehaviour
{

	public GameObject testPlane;

	private string	imagePath;

}
