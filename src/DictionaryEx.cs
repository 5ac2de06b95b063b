/*
 * A Dictionary under another name, with no members of its own.
 */
using System.Collections.Generic;

public class DictionaryEx<TKey, TValue> : Dictionary<TKey, TValue>
{
}
