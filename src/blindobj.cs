/*
 * Carries a single public integer, state, with no behaviour.
 */
using UnityEngine;

public class blindobj : MonoBehaviour {
	public int state;
}
