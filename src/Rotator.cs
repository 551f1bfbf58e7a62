/*
 * Spins the attached GameObject steadily around its own vertical axis.
 */
using System;
using UnityEngine;

[Serializable]
public class Rotator : MonoBehaviour {
    public Rotator() { }
    public virtual void Start() { }
    /// <summary>
    /// Turns a fixed 5 degrees each frame, so the spin speed follows the frame rate.
    /// </summary>
    public virtual void Update() { this.transform.Rotate(0f, 5f, 0f); }
    public virtual void Main() { }
}
