// Stand-in for the EZ GUI controls (global namespace): texts, sprites, buttons, toggles, lists and
// the pointer events the player sends them. Nothing is drawn; the player's `show` prints them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public struct POINTER_INFO
{
    public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, PRESS_UP, DRAG }
    public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class SpriteText : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public string Text { get { return text; } set { text = value; } }
    /// <summary>The text without its colour tags ("[#RRGGBB]").</summary>
    public string PlainText { get { return Regex.Replace(text ?? "", @"\[#[0-9A-Fa-f]{6,8}\]", ""); } }
    public void SetColor(Color c) { color = c; }
}

public class SimpleSprite : MonoBehaviour { }

public class UITextField : MonoBehaviour
{
    public string text = "";
    public string Text { get { return text; } set { text = value; } }
}

/// <summary>A control takes input only while its object is active, it is enabled and its
/// BoxCollider, where it has one, is enabled.</summary>
public class AutoSpriteControlBase : MonoBehaviour
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public string text = "";
    public bool controlIsEnabled = true;
    EZInputDelegate inputDelegate;

    public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }
    public void RemoveInputDelegate(EZInputDelegate del) { inputDelegate -= del; }

    public bool TakesInput
    {
        get
        {
            BoxCollider box = GetComponent<BoxCollider>();
            return gameObject.active && controlIsEnabled && (box == null || box.enabled);
        }
    }

    /// <summary>The player's pointer: the delegates get the event; a TAP then works the control
    /// and invokes methodToInvoke.</summary>
    public bool OnInput(POINTER_INFO.INPUT_EVENT evt)
    {
        if (!TakesInput) return false;
        POINTER_INFO ptr = new POINTER_INFO { evt = evt };
        if (inputDelegate != null) inputDelegate(ref ptr);
        if (evt != POINTER_INFO.INPUT_EVENT.TAP) return true;
        OnTap();
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
            Engine.Send(scriptWithMethodToInvoke, methodToInvoke, null);
        return true;
    }

    protected virtual void OnTap() { }
}

public class UIButton : AutoSpriteControlBase
{
    public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
    public CONTROL_STATE controlState;
    public void SetControlState(CONTROL_STATE s) { controlState = s; }
}

/// <summary>Named states; a tap moves to the next one.</summary>
public class UIStateToggleBtn : AutoSpriteControlBase
{
    public string[] states = new string[] { "On", "Off" };
    public int state;
    public string StateName { get { return states[state]; } }

    public void SetState(int s) { state = s; }
    public void SetToggleState(string s) { int i = Array.IndexOf(states, s); if (i >= 0) state = i; }
    public void DisableMe() { controlIsEnabled = false; }
    protected override void OnTap() { state = (state + 1) % states.Length; }
}

public class UIRadioBtn : AutoSpriteControlBase
{
    public bool Value;
    protected override void OnTap() { Value = true; }
}

/// <summary>A tap loads its scene.</summary>
public class UIBtnLoadScene : UIButton
{
    public string scene;
    protected override void OnTap() { Application.LoadLevel(scene); }
}

public class UIListItem : UIButton
{
    public UIScrollList List { get; internal set; }
    public int Index { get; internal set; }
    public bool selected;
    public void GotFocus() { }
    protected override void OnTap() { if (List != null) List.SetSelectedItem(Index); }
}

public class UIScrollList : MonoBehaviour
{
    public GameObject[] sceneItems = new GameObject[0];
    public bool touchScroll = true;
    readonly List<GameObject> items = new List<GameObject>();
    UIListItem selectedItem;

    public UIListItem SelectedItem { get { return selectedItem; } }
    public int Count { get { return items.Count; } }
    public GameObject GetItem(int index) { return items[index]; }

    /// <summary>The scene items join the list once it starts.</summary>
    void Start() { foreach (GameObject item in sceneItems) AddItem(item); }

    public void AddItem(GameObject item)
    {
        item.transform.parent = transform;
        item.transform.localPosition = new Vector3(0, -items.Count, 0);
        UIListItem listItem = item.GetComponent<UIListItem>();
        if (listItem != null) { listItem.List = this; listItem.Index = items.Count; }
        items.Add(item);
    }

    public void ClearList(bool destroy)
    {
        foreach (GameObject item in items) if (destroy) Destroy(item); else item.transform.parent = null;
        items.Clear();
        selectedItem = null;
    }

    public void SetSelectedItem(int index)
    {
        if (selectedItem) selectedItem.selected = false;
        selectedItem = index >= 0 && index < items.Count ? items[index].GetComponent<UIListItem>() : null;
        if (selectedItem) selectedItem.selected = true;
    }
}
