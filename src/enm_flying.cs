/*
 * An empty behaviour that declares no fields, methods or engine callbacks.
 */
using UnityEngine;

public class enm_flying : MonoBehaviour {
}
