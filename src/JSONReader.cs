/*
 * Finds the value of a key anywhere in a parsed JSON tree of ArrayLists and Hashtables, using a
 * depth-first search. The object overload dispatches on runtime type. The list and table overloads
 * walk their children and hand each one back to it, and the first non-null result stops the
 * search. Any other value, including null, strings and numbers, yields null.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Helper class to read a JSON structure...
/// Very typesafe :)
/// </summary>
public class JSONReader : MonoBehaviour
{
	/// <summary>
	/// Searches through an object tree for the passed key.
	/// 
	/// The method returns the first value for the first key it find,
	/// it will check the object itself as well as an ArrayList and the key/value
	/// pairs of a Hashtable, then it will search recursively all the descendants of those
	/// objects.
	/// </summary>
	/// <param name="o">
	/// A <see cref="object"/>, most likely an ArrayList or HashTable for key/value pairs.
	/// </param>
	/// <param name="key">
	/// A <see cref="System.String"/>, the key for which you want to get the value.
	/// </param>
	/// <returns>
	/// A <see cref="System.Object"/> containing the value. You should make sure you check for
	/// null after calling this method and cast it to the type of the key. 
	/// </returns>
	public static object SearchValueForKey ( object o, string key )
	{        
        
		//we check that the passed object is either an ArrayList or a HashTable. The DictionaryEntry type is
        //used when iterating throug a HashTable.
		if ( o is ArrayList )
			return SearchValueForKey ( o as ArrayList, key );
		else if ( o is Hashtable )
			return SearchValueForKey ( o as Hashtable, key );
		else if ( o is DictionaryEntry ) {
			// Hashtable entries arrive here boxed, because the table overload passes each
			// DictionaryEntry as object.
			DictionaryEntry de = ( DictionaryEntry ) o;
			// Keys match by their string form. Example: searching "b" in {"a":{"b":5}} skips entry
			// a, recurses into its table and returns 5 from entry b.
			if ( de.Key.ToString() == key )
				return de.Value;
			else
				return SearchValueForKey ( de.Value, key );
		}
		
		return null;
	}
    
	/// <summary>
	/// Searches through an ArrayList using recursion as defined by SearchValueForKey ( ArrayList al, string key )
    /// to check each object in the list.
	/// </summary>
	/// <param name="al">
	/// A <see cref="ArrayList"/>, the ArrayList in which to search.
	/// </param>
	/// <param name="key">
	/// A <see cref="System.String"/>, the key for which you want to get the value.
	/// </param>
	/// <returns>
	/// A <see cref="System.Object"/> containing the value. You should make sure you check for
	/// null after calling this method and cast it to the type of the key. 
	/// </returns>
	public static object SearchValueForKey ( ArrayList al, string key )
	{
		// Items are searched in list order, so the earliest match in the list wins.
		foreach ( object o in al ) {
			object ret = SearchValueForKey ( o, key );
			if ( ret != null )
				return ret;
		}
		return null;
	}
	
		/// <summary>
	/// Searches through a HashTable by iterating over the key/value pairs and
    /// checking each value recursively with SearchValueForKey ( object o, string key )
	/// </summary>
	/// <param name="ht">
	/// A <see cref="Hashtable"/>, the Hashtable in which to search.
	/// </param>
	/// <param name="key">
	/// A <see cref="System.String"/>, the key for which you want to get the value.
	/// </param>
	/// <returns>
	/// A <see cref="System.Object"/> containing the value. You should make sure you check for
	/// null after calling this method and cast it to the type of the key. 
	/// </returns>
	public static object SearchValueForKey ( Hashtable ht, string key )
	{
		// Hashtable enumeration order is not defined, so when a key occurs more than once, which
		// match is returned cannot be predicted.
		foreach ( DictionaryEntry de in ht ) {
			object ret = SearchValueForKey ( de, key );
			// A key whose value is null counts as not found, and the search goes on to later
			// entries.
			if ( ret != null )
				return ret;
		}
		return null;
	}
}
