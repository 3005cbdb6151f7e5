using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One receiver of a SignalSender: after its delay, its action is sent to the receiver object.
/// </summary>
[Serializable]
public class ReceiverItem
{
    public GameObject receiver;
    public string action = "OnSignal";
    public float delay;

    public IEnumerator SendWithDelay(MonoBehaviour sender)
    {
        yield return new WaitForSeconds(delay);
        if (receiver)
        {
            receiver.SendMessage(action);
        }
    }
}
