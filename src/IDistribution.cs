/*
 * Contract for a table from comparable keys to struct-typed probabilities. It offers single or
 * bulk add and update, removal, clearing, lookup by key and a key-returning Sort.
 */
using System;
using System.Collections.Generic;

public interface IDistribution< K, T > where K : IComparable< K > where T : struct
{
	// Adding
	void Add( K key, T probability );
	void Add( Dictionary< K, T > probabilities );

	// Updating
	void Update( K key, T probability );
	void Update( Dictionary< K, T > probabilities );

	// Removing
	bool Remove( K key );

	// Clearing
	void Clear();
	
	// Display
	String ToString();

	// Getting
	T Value( K key );

	// Sort
	K Sort();
}
