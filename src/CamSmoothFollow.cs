using UnityEngine;

/// <summary>
/// The camera's smooth follow, switched on and off by CameraFollowController on the same object.
/// </summary>
public class CamSmoothFollow : MonoBehaviour {
}
