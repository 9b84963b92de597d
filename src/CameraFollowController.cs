/*
 * Turns the CamSmoothFollow component on this GameObject on or off when called; Start, Update and
 * Main do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraFollowController : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Throws if this GameObject has no CamSmoothFollow attached.
    /// </summary>
    public virtual void enableSmoothFollow() => ((CamSmoothFollow)GetComponent(typeof(CamSmoothFollow))).enabled = true;
    public virtual void disableSmoothFollow() => ((CamSmoothFollow)GetComponent(typeof(CamSmoothFollow))).enabled = false;

    public virtual void Main()
    {
    }
}
