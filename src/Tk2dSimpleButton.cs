/*
 * Makes a 2D toolkit sprite act as a button pressed by the left mouse button or a key. Update
 * detects presses and releases and calls Down and Up, which swap among the down, up and disabled
 * sprite ids, send the optional message to targetObject and raise click events. clickByDown
 * selects whether the enabled click fires on press or on release; OnDown fires on every press, and
 * durationOfPressing counts the time held between them.
 */
using UnityEngine;
using System;

#pragma  warning disable 109
[AddComponentMenu("2D Toolkit/GUI/tk2dSimpleButton")]
public class tk2dSimpleButton : MonoBehaviour {
    public Camera viewCamera;
    public string buttonDownSprite = string.Empty;
    public string buttonUpSprite = string.Empty;
    public string buttonPressedSprite = string.Empty;
    public string buttonDisabledSprite = string.Empty;

    public KeyCode buttonKeyPress;
    public AudioClip buttonDownSound;
    public AudioClip buttonUpSound;
    public AudioClip buttonPressedSound;
    public bool buttonDisable = false;

    /// <summary>
    /// While true, input is still handled when the button is disabled, which is how OnClickDisable
    /// can fire.
    /// </summary>
    public bool disableClick = true;
    public string messageName = string.Empty;
    public GameObject targetObject;
    public event EventHandler OnClickEnable;
    public event EventHandler OnClickDisable;
    public event EventHandler OnDown;
    public bool clickByDown = false;

    float durationOfPressing = 0.0f;
    bool buttonPressed = false;

    int buttonDownSpriteId = -1;
    int buttonUpSpriteId = -1;
    int buttonDisabledSpriteId = -1;
    int buttonPressedSpriteId = -1;

    public bool ButtonDisable { get { return buttonDisable; } set { buttonDisable = value; } }

    /// <summary>
    /// Setting goes through Enable or Disable so the sprite follows; ButtonDisable changes only the
    /// flag.
    /// </summary>
    public bool Enabled { get { return !buttonDisable; } 
            set {
                if (value == true) {
                    Enable();
                } else {
                    Disable();
                }
            } 
    }

    public virtual void Disable() {
        buttonDisable = true;
        if (buttonDisabledSpriteId != -1)
            sprite.spriteId = buttonDisabledSpriteId;
    }

    public virtual void Enable() {
        if (buttonDisable == true) {
            buttonDisable = false;
            if (buttonUpSpriteId != -1)
                sprite.spriteId = buttonUpSpriteId;
        }
    }

    tk2dBaseSprite sprite;
    // Use this for initialization
    void Start() {
        if (viewCamera == null) {
            Transform currT = this.transform;
            while (currT && currT.camera == null) {
                currT = currT.parent;
            }
            if (currT && currT.camera != null) {
                viewCamera = currT.camera;
            }
            // didn't find anything, revert to main camera
            if (viewCamera == null) {
                viewCamera = Camera.main;
            }
        }

        viewCamera = Camera.main;
        this.sprite = GetComponent<tk2dBaseSprite>();
        RefreshSpriteId();
        RefreshButton();

        //Если вдруг нет коллайдера для данного объекта, то добавляем его
        //Обязательное действие!
        if (collider == null) {
            // Update raycasts against this collider; the added box gets a depth of 0.2 units.
            var box = gameObject.AddComponent<BoxCollider>();
            var vector = box.size;
            vector.z = 0.2f;
            box.size = vector;
        }
    }

    void RefreshSpriteId() { 
        if(sprite) {
            // An empty name stores -1, which every sprite swap treats as no sprite for that state.
            buttonDownSpriteId = buttonDownSprite.Length > 0 ? sprite.GetSpriteIdByName(buttonDownSprite) : -1;
            buttonUpSpriteId = buttonUpSprite.Length > 0 ? sprite.GetSpriteIdByName(buttonUpSprite) : -1;
            buttonPressedSpriteId = buttonPressedSprite.Length > 0 ? sprite.GetSpriteIdByName(buttonPressedSprite) : -1;
            buttonDisabledSpriteId = buttonDisabledSprite.Length > 0 ? sprite.GetSpriteIdByName(buttonDisabledSprite) : -1;
        }
    }

    public void RefreshButton() {
        RefreshSpriteId();
        // Flipping the flag before setting Enabled makes Enable or Disable always apply: starting
        // enabled, the flag becomes true and Enable clears it and sets the up sprite; starting
        // disabled, it becomes false and Disable sets it back with the disabled sprite.
        buttonDisable = !buttonDisable;

        Enabled = buttonDisable;
    }

    void PlaySound(AudioClip source) {
        if (audio && source) {
            audio.PlayOneShot(source);
        }
    }

    public virtual void Down() {
        durationOfPressing = 0.0f;
        if (Enabled == true && buttonDownSpriteId != -1)
            sprite.spriteId = buttonDownSpriteId;

        if (targetObject != null && messageName.Length > 0 && clickByDown && Enabled) {
            targetObject.SendMessage(messageName);
        }

        if (OnDown != null) {
            OnDown(this, new SimpleButtonEventArgs(string.Empty, new object[] { durationOfPressing, clickByDown }));
        }

        // Press and release pass opposite flags: with clickByDown false an enabled button fires
        // OnClickEnable on release, while a disabled one fires OnClickDisable on press; with it
        // true both swap.
        SendEventClick(clickByDown);
        buttonPressed = true;
    }

    public virtual void Up() {
        if (Enabled == true && buttonUpSpriteId != -1)
            sprite.spriteId = buttonUpSpriteId;

        if (buttonDisable == true && buttonDisabledSpriteId != -1) {
            sprite.spriteId = buttonDisabledSpriteId;
        }

        if (targetObject != null && messageName.Length > 0 && !clickByDown && Enabled) {
            targetObject.SendMessage(messageName);
        }

        SendEventClick(!clickByDown);
        buttonPressed = false;
    }
    // Update is called once per frame
    void Update() {
        if ((Enabled == true) || (disableClick == true)) {
            if (Input.GetKeyDown(buttonKeyPress)) {
                Down();
                // Returning ends this frame's handling after a key press, so the release and
                // hold-time checks start next frame.
                return;
            }

            if (!buttonPressed && Input.GetMouseButtonDown(0)) {
                var ray = viewCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // The hit counts only if no other collider lies on the ray just short of this one,
                // so anything in front blocks the press.
                if (collider.Raycast(ray, out hit, 100000000f) && !Physics.Raycast(ray, hit.distance - 0.01f)) {
                    Down();
                }
            }
            if (buttonPressed == true) {
                if ((Input.GetMouseButtonUp(0)) || (Input.GetKeyUp(buttonKeyPress))) {
                    Up();
                }
            }

            // Reapplied each frame so the disabled look returns after any swap while the button is
            // idle.
            if ((buttonDisable) && (!buttonPressed) && buttonDisabledSpriteId != -1) {
                sprite.spriteId = buttonDisabledSpriteId;
            }

            if (buttonPressed) {
                durationOfPressing += Time.deltaTime;
            }
        }
    }

    private void SendEventClick(bool downClick) {
        if (buttonDisable == true) {
            if (downClick == false && OnClickDisable != null) {
                OnClickDisable(this, new SimpleButtonEventArgs(string.Empty, new object[] { durationOfPressing, clickByDown }));
            }
        } else {
            if (downClick == true && OnClickEnable != null) {
                OnClickEnable(this, new SimpleButtonEventArgs(string.Empty, new object[] { durationOfPressing, clickByDown }));
            }
        }
    }

    /// <summary>
    /// Simulates a press; buttonPressed is then set, so the next mouse or key release seen in
    /// Update calls Up.
    /// </summary>
    public void SendPress() { Down(); }
}

/// <summary>
/// Args carries durationOfPressing and clickByDown in that order in every event raised here;
/// EventName is left empty.
/// </summary>
public class SimpleButtonEventArgs : EventArgs {

    public SimpleButtonEventArgs(string eventName, params object[] args) {
        this.EventName = eventName;
        this.Args = args;
    }

    public string EventName { get; set; }
    public object[] Args { get; set; }
}
