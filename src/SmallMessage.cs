/*
 * Message box that writes its first Show argument as text and jumps to the show position with no
 * shown-state guard, so a second Show just replaces the text. Its button reports on_button with
 * close, passing the button as sender.
 */
using UnityEngine;
using System;

public class SmallMessage : GameComponent, IGameComponent {
    public Transform positionHide;
    public Transform positionShow;
    public tk2dSimpleButton simpleButton;
    public TextMesh meshMessage;

    public override event DLogicEvent OnResult;

    void Awake() {
        simpleButton.OnClickEnable += HandleOnClickEnable;
    }

    public override void Show(params object[] args) {
        SetText(args[0].ToString());
        transform.localPosition = positionShow.localPosition;
    }

    public override void Hide(params object[] args) {
        transform.localPosition = positionHide.localPosition;
    }

    public void SetText(string message) {
        if (meshMessage != null) {
            meshMessage.text = message;
        }
    }

    void HandleOnClickEnable(object sender, EventArgs e) {
        OnResult(sender, new LogicEventArgs("on_button", "close"));
    }
}
