/*
 * Base for avatar effects: Enable calls the subclass Reset first, then marks the component active,
 * and Disable only clears that flag.
 */
using UnityEngine;

public abstract class AvatarChange : MonoBehaviour {

    public abstract void Reset();
    public void Enable() {
        Reset();
        active = true;
    }

    public void Disable() {
        active = false;
    }
}
