/*
 * Exposes two static Hashtables to the whole assembly; both stay null until something assigns
 * them.
 */
using System.Collections;

internal class SharedTables
{
	internal static Hashtable FirstTable;
	internal static Hashtable SecondTable;
}
