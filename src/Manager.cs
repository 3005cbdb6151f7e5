/*
 * Round-robin pool of a fixed number of prefab instances. All instances are created up front at
 * GameManager.Limbo, hidden, and optionally parented. Next recycles them in turn by calling Reset
 * with a new pose.
 */
using UnityEngine;

public class Manager<T> where T : MonoBehaviour, IManaged
{
	private int size;
	private int index;
	private T[] items;

	public Manager( T prefab, int size, Transform parent ) : this( prefab, size, parent, prefab.transform.rotation )
	{
	}

	public Manager( T prefab, int size, Transform parent, Quaternion rotation )
	{
		this.size = size;
		this.index = 0;
		this.items = new T[ this.size ];
		for ( int i = 0; i < this.size; ++i )
		{
			T obj = (T)MonoBehaviour.Instantiate( prefab, GameManager.Limbo, rotation );
			if ( parent != null )
			{
				obj.transform.parent = parent;
			}
			obj.Hide();
			this.items[ i ] = obj;
		}
	}

	public int GetSize()
	{
		return this.size;
	}

	public T GetItem( int index )
	{
		return this.items[ index ];
	}

	public T Next( Vector3 position )
	{
		return this.Next( position, Vector3.zero );
	}

	public T Next( Vector3 position, Vector3 rotation )
	{
		// The index is advanced before use, so the first Next returns item 1. With size 3, calls
		// return items 1, 2, 0, 1…, so after size calls an item still in use is reset and reused.
		this.index += 1;
		this.index %= this.size;
		T item = this.items[ this.index ];
		item.Reset( position, Quaternion.Euler( rotation ) );
		return item;
	}
}
