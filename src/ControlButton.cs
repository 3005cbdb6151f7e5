/*
 * Turns the raw input callbacks of the sibling UIButton into two events. A press raises OnPress, a
 * release or tap raises OnRelease(true), and sliding or releasing off the button raises
 * OnRelease(false); all other events are ignored.
 */
using UnityEngine;

public class ControlButton : MonoBehaviour
{
	public delegate void OnPressHandler ();
	public delegate void OnReleaseHandler (bool on);

	public event OnPressHandler OnPress;
	public event OnReleaseHandler OnRelease;

	private UIButton button;
	
	private void Awake ()
	{
		button = transform.GetComponent<UIButton>();
		button.AddInputDelegate(OnClick);
	}
	
	private void OnDestroy ()
	{
		button.RemoveInputDelegate(OnClick);
	}
	
	private void OnClick (ref POINTER_INFO ptr)
	{
		switch(ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.PRESS:	// Basic press
			if(OnPress != null) {
				OnPress();
			}
			break;
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			// ptr is passed by ref, so the caller sees a release reported as a tap.
			ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
			if(OnRelease != null) {
				OnRelease(true);
			}
			break;
		case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			if(OnRelease != null) {
				OnRelease(false);
			}
			break;
		}
	}
}
