/*
 * Has no members, so attaching it changes nothing about its object.
 */
using UnityEngine;

public class gui_levelPlate : MonoBehaviour {
}
