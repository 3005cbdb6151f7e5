/*
 * Pooled objects must hide themselves and reposition when reused by Manager.
 */
using UnityEngine;

public interface IManaged
{
	void Hide();
	void Reset( Vector3 position, Quaternion rotation );
}
