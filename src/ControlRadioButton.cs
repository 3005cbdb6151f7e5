/*
 * Wraps the UIRadioBtn on the same object. Awake registers an input delegate, and OnDestroy
 * removes it. The delegate tracks a pressed flag and raises OnPress on press. It raises
 * OnRelease(true) on a release or a tap, and OnRelease(false) on MOVE_OFF or PRESS_UP.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ControlRadioButton : MonoBehaviour
{
    public delegate void OnPressHandler();
    public delegate void OnReleaseHandler(bool on);

    public event OnPressHandler OnPress;
    public event OnReleaseHandler OnRelease;

    private UIRadioBtn button;
    private bool pressed;

    void Awake()
    {
        pressed = false;
        button = transform.GetComponent<UIRadioBtn>();
        button.AddInputDelegate(this.OnClick);
    }

    void OnDestroy()
    {
        button.RemoveInputDelegate(this.OnClick);
    }

    void OnClick(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
                pressed = true;

                if (OnPress != null)
                    OnPress();
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                // A release that follows a press on this button is rewritten as a tap; ptr is
                // passed by ref, so the button sees the changed event.
                if (pressed)
                    ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
                pressed = false;

                if (OnRelease != null)
                    OnRelease(true);
                break;
            case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
            case POINTER_INFO.INPUT_EVENT.PRESS_UP:
                pressed = false;

                if (OnRelease != null)
                    OnRelease(false);
                break;
        }
    }

}
