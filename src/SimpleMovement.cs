/*
 * Jumps the object between the hide and show marker positions without animation, guarded by
 * IsShow; Initialization must run first because Show and Hide write through the cached transform.
 */
using UnityEngine;

public class SimpleMovement : GameComponent, IGameComponent {
    public Transform positionHide;
    public Transform positionShow;

    protected Transform cacheTransform;

    public virtual void Initialization() {
        cacheTransform = transform;
    }

    public override void Show(params object[] args) {
        if (!IsShow) {
            cacheTransform.localPosition = positionShow.localPosition;
            IsShow = true;
        }
    }

    public override void Hide(params object[] args) {
        if (IsShow) {
            cacheTransform.localPosition = positionHide.localPosition;
            IsShow = false;
        }
    }
}
