/*
 * Has no members of its own and adds no behaviour to its object.
 */
using UnityEngine;

public class ui_cog : MonoBehaviour {
}
