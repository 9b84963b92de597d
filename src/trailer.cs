using UnityEngine;

/// <summary>
/// Race is set by CarController: false on gas, true on brake.
/// </summary>
public class trailer : MonoBehaviour {

	public static bool Race;
}
