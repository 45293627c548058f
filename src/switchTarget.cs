using UnityEngine;

/// <summary>
/// Something a floor switch drives; the switch sets switchPressed.
/// </summary>
public class switchTarget : MonoBehaviour {
	public objSwitch floorswitch;
	public bool switchPressed;

	void Start () {
		floorswitch.switchAdd (this);
	}
}
