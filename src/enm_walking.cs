/*
 * Declares nothing beyond what MonoBehaviour itself provides.
 */
using UnityEngine;

public class enm_walking : MonoBehaviour {
}
