/*
 * Slides the object between two marker transforms with the SmoothMovement component fetched in
 * Initialization, which must run before Show or Hide. IsShow blocks repeated calls, so showing
 * twice starts only one move.
 */
using UnityEngine;

public class ComponentMovement : GameComponent, IGameComponent {
    protected SmoothMovement Smooth { get; set; }
    public Transform positionHide;
    public Transform positionShow;
    /// <summary>
    /// Duration in seconds handed to SmoothMovement for each move.
    /// </summary>
    public float timeoutMove = .5f;

    public void Initialization() {
        Smooth = GetComponent<SmoothMovement>();
    }

    public override void Show(params object[] args) {
        if (!IsShow) {
            Smooth.Move(positionHide.localPosition, positionShow.localPosition, timeoutMove, null);
            IsShow = true;
        }
    }

    public override void Hide(params object[] args) {
        if (IsShow) {
            Smooth.Move(positionShow.localPosition, positionHide.localPosition, timeoutMove, null);
            IsShow = false;
        }
    }
}
