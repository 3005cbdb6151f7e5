/*
 * Starts each receiver's delayed send as a coroutine on the sender. With onlyOnce set, calls after
 * the first do nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class SignalSender
{
	public bool onlyOnce;
	public ReceiverItem[] receivers;

	private bool hasFired;

	public void SendSignals( MonoBehaviour sender )
	{
		if ( !this.hasFired || !this.onlyOnce )
		{
			int i = 0, l = this.receivers.Length;
			while( i < l )
			{
				sender.StartCoroutine( this.receivers[ i ].SendWithDelay( sender ) );
				++i;
			}
			this.hasFired = true;
		}
	}
}
