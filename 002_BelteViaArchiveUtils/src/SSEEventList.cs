/*
 * Presents a native SSEEventList, a map from string keys to string values, as a managed
 * IDictionary<string,string>. Lookups, insertion, removal, Count and Clear go straight to
 * ArchiveUtilsPINVOKE. Keys is built by walking a native iterator and serves as the snapshot that
 * Values, CopyTo and the nested enumerator read from; each of them then fetches every value by
 * key. The enumerator notices changes to Count since it was created, but not changes to existing
 * values. An owned native object is deleted once, on Dispose or finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class SSEEventList : global::System.IDisposable, global::System.Collections.Generic.IDictionary<string, string>, global::System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, string>>, global::System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>, global::System.Collections.IEnumerable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal SSEEventList(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SSEEventList obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~SSEEventList() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_SSEEventList(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }


  /// <summary>
  /// Reads go through getitem and writes through setitem, and both rethrow any exception the native
  /// side records. What a read of a missing key returns is decided by the native side.
  /// </summary>
  public virtual string this[string key]  {
    get { return getitem(key); }
    set { setitem(key, value); }
  }

  /// <summary>
  /// Makes two native calls, ContainsKey and then the indexer. A missing key gives null and false
  /// without ever calling getitem.
  /// </summary>
  public bool TryGetValue(string key, out string value) {
    if(this.ContainsKey(key)) {
      value = this[key];
      return true;
    }
    value = null;
    return false;
  }

  /// <summary>
  /// The native size is unsigned. In the default unchecked context, a size above int.MaxValue would
  /// wrap to a negative Count.
  /// </summary>
  public virtual int Count {
    get {
      return (int)size();
    }
  }

  public virtual bool IsReadOnly {
    get {
      return false;
    }
  }
  
  /// <summary>
  /// Builds a fresh list on each access. It reads Count, takes exactly that many keys from one
  /// native iterator, then destroys the iterator. With zero entries no iterator is created. For 3
  /// entries, three get_next_key calls fill the list in native iteration order.
  /// </summary>
  public virtual global::System.Collections.Generic.ICollection<string> Keys {
    get {
      global::System.Collections.Generic.ICollection<string> keys = new global::System.Collections.Generic.List<string>();
      int size = this.Count;
      if (size > 0) {
        global::System.IntPtr iter = this.create_iterator_begin();
        for (int i = 0; i < size; i++)
          keys.Add(this.get_next_key(iter));
        this.destroy_iterator(iter);
      }
      return keys;
    }
  }

  /// <summary>
  /// Enumerates this object, so it takes a Keys snapshot and then does one native lookup per key.
  /// Values come out in Keys order.
  /// </summary>
  public global::System.Collections.Generic.ICollection<string> Values {
    get {
      global::System.Collections.Generic.ICollection<string> vals = new global::System.Collections.Generic.List<string>();
      foreach(global::System.Collections.Generic.KeyValuePair<string, string> pair in this)
        vals.Add(pair.Value);
      return vals;
    }
  }

  public void Add(global::System.Collections.Generic.KeyValuePair<string, string> item) {
    Add(item.Key, item.Value);
  }

  /// <summary>
  /// Removes the entry only when the stored value equals item.Value. If the values differ, the
  /// &amp;&amp; stops before Remove(key) runs and the method returns false.
  /// </summary>
  public bool Remove(global::System.Collections.Generic.KeyValuePair<string, string> item) {
    return Contains(item) && Remove(item.Key);
  }

  /// <summary>
  /// The key is looked up through the indexer, and the values are compared with string ==, so they
  /// must match by content.
  /// </summary>
  public bool Contains(global::System.Collections.Generic.KeyValuePair<string, string> item) {
    if (this[item.Key] == item.Value) return true;
    else return false;
  }

  public void CopyTo(global::System.Collections.Generic.KeyValuePair<string, string>[] array) {
    CopyTo(array, 0);
  }

  /// <summary>
  /// All checks run before any copying, so a failed check leaves the array untouched. For example,
  /// copying 3 entries into a 4-slot array at index 2 throws because 2 + 3 &gt; 4, while index 1
  /// fills slots 1 to 3.
  /// </summary>
  public void CopyTo(global::System.Collections.Generic.KeyValuePair<string, string>[] array, int arrayIndex) {
    if (array == null)
      throw new global::System.ArgumentNullException("array");
    if (arrayIndex < 0)
      throw new global::System.ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
    if (array.Rank > 1)
      throw new global::System.ArgumentException("Multi dimensional array.", "array");
    if (arrayIndex+this.Count > array.Length)
      throw new global::System.ArgumentException("Number of elements to copy is too large.");

    // The key list is copied first and each value is then fetched by key, so the pairs land in
    // Keys order.
    global::System.Collections.Generic.IList<string> keyList = new global::System.Collections.Generic.List<string>(this.Keys);
    for (int i = 0; i < keyList.Count; i++) {
      string currentKey = keyList[i];
      array.SetValue(new global::System.Collections.Generic.KeyValuePair<string, string>(currentKey, this[currentKey]), arrayIndex+i);
    }
  }

  global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, string>> global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, string>>.GetEnumerator() {
    return new SSEEventListEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new SSEEventListEnumerator(this);
  }

  /// <summary>
  /// This public overload returns the concrete enumerator type, so foreach over an SSEEventList
  /// binds to it directly.
  /// </summary>
  public SSEEventListEnumerator GetEnumerator() {
    return new SSEEventListEnumerator(this);
  }


  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class SSEEventListEnumerator : global::System.Collections.IEnumerator
    , global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string,string>>
  {
    /// <summary>
    /// collectionRef is the list being walked and keyCollection holds the keys taken at creation.
    /// currentIndex is the position, starting at -1. currentObject is the pair last produced, or
    /// null. currentSize is the Count at creation.
    /// </summary>
    private SSEEventList collectionRef;
    private global::System.Collections.Generic.IList<string> keyCollection;
    private int currentIndex;
    private object currentObject;
    private int currentSize;

    /// <summary>
    /// The key snapshot and the Count are taken together here. Each later MoveNext compares the
    /// live Count against currentSize.
    /// </summary>
    public SSEEventListEnumerator(SSEEventList collection) {
      collectionRef = collection;
      keyCollection = new global::System.Collections.Generic.List<string>(collection.Keys);
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    // Type-safe iterator Current
    public global::System.Collections.Generic.KeyValuePair<string, string> Current {
      get {
        // Throws before the first MoveNext. It also throws whenever currentObject is null, which
        // is the state after any MoveNext that returned false.
        if (currentIndex == -1)
          throw new global::System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new global::System.InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new global::System.InvalidOperationException("Collection modified.");
        return (global::System.Collections.Generic.KeyValuePair<string, string>)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    /// <summary>
    /// Advances only while the next index is below Count and Count still equals the size captured
    /// at creation. With 2 entries, MoveNext succeeds twice and the third call returns false. If an
    /// entry is added after creation, Count becomes 3 and the next call returns false at once. Each
    /// successful step fetches the value for the next snapshot key from the native map.
    /// </summary>
    public bool MoveNext() {
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        string currentKey = keyCollection[currentIndex];
        currentObject = new global::System.Collections.Generic.KeyValuePair<string, string>(currentKey, collectionRef[currentKey]);       
        return true;
      } else {
        currentObject = null;
        return false;
      }
    }

    /// <summary>
    /// The position is cleared before the size check, so the enumerator is back at its start even
    /// when the check throws.
    /// </summary>
    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      if (collectionRef.Count != currentSize)
        throw new global::System.InvalidOperationException("Collection modified.");
    }

    /// <summary>
    /// Only clears the position. The collection itself is not disposed.
    /// </summary>
    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }

  public SSEEventList() : this(ArchiveUtilsPINVOKE.new_SSEEventList__SWIG_0(), true) {
  }

  /// <summary>
  /// A null other becomes a zero handle, and any exception the native copy records is rethrown.
  /// </summary>
  public SSEEventList(SSEEventList other) : this(ArchiveUtilsPINVOKE.new_SSEEventList__SWIG_1(SSEEventList.getCPtr(other)), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = ArchiveUtilsPINVOKE.SSEEventList_size(swigCPtr);
    return ret;
  }

  private bool empty() {
    bool ret = ArchiveUtilsPINVOKE.SSEEventList_empty(swigCPtr);
    return ret;
  }

  public virtual void Clear() {
    ArchiveUtilsPINVOKE.SSEEventList_Clear(swigCPtr);
  }

  /// <summary>
  /// getitem, setitem, ContainsKey, Add and Remove all pass a string key and rethrow any exception
  /// the native side recorded during the call. The size call and the iterator helpers make no such
  /// check.
  /// </summary>
  private string getitem(string key) {
    string ret = ArchiveUtilsPINVOKE.SSEEventList_getitem(swigCPtr, key);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(string key, string x) {
    ArchiveUtilsPINVOKE.SSEEventList_setitem(swigCPtr, key, x);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool ContainsKey(string key) {
    bool ret = ArchiveUtilsPINVOKE.SSEEventList_ContainsKey(swigCPtr, key);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void Add(string key, string value) {
    ArchiveUtilsPINVOKE.SSEEventList_Add(swigCPtr, key, value);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool Remove(string key) {
    bool ret = ArchiveUtilsPINVOKE.SSEEventList_Remove(swigCPtr, key);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Keys calls create_iterator_begin once, get_next_key once per entry, and then destroy_iterator,
  /// all on the same iterator pointer. That pointer is never read by managed code.
  /// </summary>
  private global::System.IntPtr create_iterator_begin() {
    global::System.IntPtr ret = ArchiveUtilsPINVOKE.SSEEventList_create_iterator_begin(swigCPtr);
    return ret;
  }

  private string get_next_key(global::System.IntPtr swigiterator) {
    string ret = ArchiveUtilsPINVOKE.SSEEventList_get_next_key(swigCPtr, swigiterator);
    return ret;
  }

  private void destroy_iterator(global::System.IntPtr swigiterator) {
    ArchiveUtilsPINVOKE.SSEEventList_destroy_iterator(swigCPtr, swigiterator);
  }
}

}
