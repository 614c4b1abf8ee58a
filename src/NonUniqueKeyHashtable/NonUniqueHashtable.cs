/*
 * Keeps key/value pairs in insertion order and allows the same key more than once, unlike
 * Hashtable. Each Add appends a DictionaryEntry to one ArrayList. Lookup by key scans the whole
 * list and collects every matching value. Enumerating yields positions rather than entries, and
 * the int indexer turns a position into its entry.
 */
using System;
using System.Collections;

namespace NonUniqueKeyHashtable
{
  public class NonUniqueHashtable : IEnumerable
  {
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <summary>
    /// Holds boxed DictionaryEntry values in insertion order; repeated keys are kept as separate
    /// entries.
    /// </summary>
    private ArrayList alContainer;
    #region CTOR
    public NonUniqueHashtable()
    {
      alContainer = new ArrayList();
    }
    #endregion

    #region Add Method
    public void Add(Object Key, Object Value)
    {
      System.Collections.DictionaryEntry d =
        new System.Collections.DictionaryEntry(Key, Value);
      alContainer.Add(d);
    }
    #endregion

    #region Indexer this[int]
    public DictionaryEntry this[int index]
    {
      get
      {
        // An index outside 0..Count-1 throws, as ArrayList does.
        return (DictionaryEntry)alContainer[index];
      }
      set
      {
        alContainer[index] = value;
      }
    }
    #endregion

    #region Indexer this[object]
    public ArrayList this[object key]
    {
      get
      {
        // Each call builds a new list, so it is empty rather than null when no key matches; for
        // example, after Add("a",1), Add("b",2), Add("a",3), this["a"] returns [1,3].
        ArrayList valueOfKey = new ArrayList();
        foreach (DictionaryEntry d in alContainer)
        {
          // Matching uses the stored key's Equals, so it follows that key type's equality.
          if (d.Key.Equals(key))
            valueOfKey.Add(d.Value);
        }
        return valueOfKey;
      }
    }
    #endregion

    #region Count
    public int Count
    {
      get
      {
        return alContainer.Count;
      }
    }
    #endregion

    #region GetEnumerator Method
    public NonUniqueKeyEnumerator GetEnumerator()
    {
      return new NonUniqueKeyEnumerator(this);
    }
    #endregion

    #region Inner Class
    /// <summary>
    /// Inner class to do the Enumeration
    /// </summary>
    public class NonUniqueKeyEnumerator : IEnumerator
    {
      int i;
      NonUniqueHashtable nuHashtable;

      #region CTOR
      /// <summary>
      /// CTOR of the inner class
      /// </summary>
      /// <param name="nonUniqueHashtable"></param>
      public NonUniqueKeyEnumerator(NonUniqueHashtable nonUniqueHashtable)
      {
        nuHashtable = nonUniqueHashtable;
        // Starts before the first element so that the first MoveNext moves to position 0.
        i = -1;
      }
      #endregion

      #region Reset Method

      public void Reset()
      {
        i = -1;
      }
      #endregion

      #region MoveNext Method
      public bool MoveNext()
      {
        i++;
        // Count is read on every call, so entries added during enumeration are still reached.
        return i < nuHashtable.alContainer.Count;
      }
      #endregion

      #region Current Property
      /// <summary>
      /// Yields the current position, not the entry; pass it to this[int] to get the
      /// DictionaryEntry.
      /// </summary>
      public int Current
      {
        get
        {
          return i;
        }
      }
      #endregion

      #region IEnumerator.Current
      object IEnumerator.Current
      {
        get
        {
          return Current;
        }
      }
      #endregion
    }
    #endregion
  }
}
