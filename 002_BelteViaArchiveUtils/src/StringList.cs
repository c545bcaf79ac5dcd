/*
 * Presents a native list of strings as a .NET IList<string>. Every read and write goes through an
 * ArchiveUtilsPINVOKE call on the held pointer, and most of those calls rethrow any pending native
 * exception. Count and Capacity convert the native unsigned size and capacity to int. The nested
 * enumerator records Count when it is created and stops as soon as the native size differs from
 * that record. The list is passed to the export sessions and its own range methods through
 * getCPtr, and it follows the same single-release rule in Dispose.
 */
namespace BelteVia.ArchiveUtils {

using System;
using System.Runtime.InteropServices;

public class StringList : global::System.IDisposable, global::System.Collections.IEnumerable, global::System.Collections.Generic.IList<string>, global::System.Collections.Generic.ICollection<string>, global::System.Collections.Generic.IEnumerable<string> {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal StringList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null list becomes a zero handle. Copy and range methods therefore hand native code a null
  /// pointer rather than throwing here.
  /// </summary>
  internal static HandleRef getCPtr(StringList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StringList() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes the native list at most once: ownership is cleared before the delete, and the handle
  /// is zeroed afterwards, so repeated calls do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_StringList(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates an empty native list first, then adds each element. A null argument still throws after
  /// the empty list exists. With this non-generic source, foreach casts each element to string, so
  /// a non-string element throws InvalidCastException.
  /// </summary>
  public StringList(global::System.Collections.IEnumerable c) : this() {
    if (c == null)
      throw new global::System.ArgumentNullException("c");
    foreach (string element in c) {
      this.Add(element);
    }
  }

  public StringList(global::System.Collections.Generic.IEnumerable<string> c) : this() {
    if (c == null)
      throw new global::System.ArgumentNullException("c");
    foreach (string element in c) {
      this.Add(element);
    }
  }

  public virtual bool IsFixedSize {
    get {
      return false;
    }
  }

  public virtual bool IsReadOnly {
    get {
      return false;
    }
  }

  /// <summary>
  /// Reads go through getitemcopy and writes through setitem. Any native out-of-range error
  /// surfaces as the rethrown pending exception.
  /// </summary>
  public virtual string this[int index]  {
    get {
      return getitemcopy(index);
    }   
    set {
      setitem(index, value);
    }  
  }

  public virtual int Capacity {
    get {
      return (int)capacity();
    } 
    // Rejects any value below the current size. For example, with Count 3, setting 2 throws. The
    // int-to-uint comparison widens both to long, so -1 also throws even when the list is empty.
    // Only then is the value cast to uint for reserve.
    set {
      if (value < size())
        throw new global::System.ArgumentOutOfRangeException("Capacity");
      reserve((uint)value);
    }
  }

  /// <summary>
  /// The native size is unsigned, and the cast assumes it fits in an int.
  /// </summary>
  public virtual int Count {
    get {
      return (int)size();
    } 
  }

  public virtual bool IsSynchronized {
    get {
      return false;
    }
  }

  public void CopyTo(string[] array)
  {
    CopyTo(0, array, 0, this.Count);
  }

  public void CopyTo(string[] array, int arrayIndex)
  {
    CopyTo(0, array, arrayIndex, this.Count);
  }

  /// <summary>
  /// Checks arguments in order: null array, negative index, arrayIndex or count, multi-dimensional
  /// array, then range. For example, with Count 5, index 3 and count 3, the total is 6, which
  /// exceeds 5 and throws before anything is copied. Each element is then fetched from native code
  /// one at a time.
  /// </summary>
  public virtual void CopyTo(int index, string[] array, int arrayIndex, int count)
  {
    if (array == null)
      throw new global::System.ArgumentNullException("array");
    if (index < 0)
      throw new global::System.ArgumentOutOfRangeException("index", "Value is less than zero");
    if (arrayIndex < 0)
      throw new global::System.ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
    if (count < 0)
      throw new global::System.ArgumentOutOfRangeException("count", "Value is less than zero");
    if (array.Rank > 1)
      throw new global::System.ArgumentException("Multi dimensional array.", "array");
    if (index+count > this.Count || arrayIndex+count > array.Length)
      throw new global::System.ArgumentException("Number of elements to copy is too large.");
    for (int i=0; i<count; i++)
      array.SetValue(getitemcopy(index+i), arrayIndex+i);
  }

  /// <summary>
  /// Sizes the array from Count and fills all of it. An empty list gives an empty array.
  /// </summary>
  public string[] ToArray() {
    string[] array = new string[this.Count];
    this.CopyTo(array);
    return array;
  }

  global::System.Collections.Generic.IEnumerator<string> global::System.Collections.Generic.IEnumerable<string>.GetEnumerator() {
    return new StringListEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new StringListEnumerator(this);
  }

  /// <summary>
  /// Returning the concrete enumerator type lets foreach bind to it directly. The two explicit
  /// interface versions above return the same type.
  /// </summary>
  public StringListEnumerator GetEnumerator() {
    return new StringListEnumerator(this);
  }
  
  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class StringListEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<string>, System.IDisposable
  {
    /// <summary>
    /// The list being walked. Every MoveNext re-reads its native Count.
    /// </summary>
    private StringList collectionRef;
    /// <summary>
    /// -1 before the first MoveNext and after Reset or Dispose.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Holds the element fetched by the last successful MoveNext. It is set to null when a move
    /// fails, which makes Current throw.
    /// </summary>
    private object currentObject;
    /// <summary>
    /// Count recorded at construction. Any later difference in size ends the enumeration.
    /// </summary>
    private int currentSize;

    public StringListEnumerator(StringList collection)
    {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    // Type-safe iterator Current
    public string Current {
      // Checks run in order: not started, past the recorded end, then no current element.
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (string)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    /// <summary>
    /// Advances only if another element exists and the native size still equals the recorded one.
    /// For example, with 3 items recorded, an Add during the loop makes the size 4, so the next
    /// call returns false. The element is fetched through the list's indexer.
    /// </summary>
    public bool MoveNext()
    {
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay)
      {
        currentIndex++;
        currentObject = collectionRef[currentIndex];
      } else
      {
        currentObject = null;
      }
      return moveOkay;
    }

    /// <summary>
    /// Clears the position before checking the size, so a size mismatch throws with the enumerator
    /// already reset.
    /// </summary>
    public void Reset()
    {
      currentIndex = -1;
      currentObject = null;
      if (collectionRef.Count != currentSize)
      {
        throw new InvalidOperationException("Collection modified.");
      }
    }

    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }

  /// <summary>
  /// Calls native code without a pending-exception check.
  /// </summary>
  public virtual void Clear() {
    ArchiveUtilsPINVOKE.StringList_Clear(swigCPtr);
  }

  public virtual void Add(string x) {
    ArchiveUtilsPINVOKE.StringList_Add(swigCPtr, x);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    return ArchiveUtilsPINVOKE.StringList_size(swigCPtr);
  }

  private uint capacity() {
    return ArchiveUtilsPINVOKE.StringList_capacity(swigCPtr);
  }

  private void reserve(uint n) {
    ArchiveUtilsPINVOKE.StringList_reserve(swigCPtr, n);
  }

  /// <summary>
  /// Creates an empty native list that this wrapper owns. The IEnumerable constructors chain to
  /// this one.
  /// </summary>
  public StringList() : this(ArchiveUtilsPINVOKE.new_StringList__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies the native contents of other. A null other is passed as a zero handle.
  /// </summary>
  public StringList(StringList other) : this(ArchiveUtilsPINVOKE.new_StringList__SWIG_1(StringList.getCPtr(other)), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the requested capacity to native code as a signed int. Any native rejection is
  /// rethrown.
  /// </summary>
  public StringList(int capacity) : this(ArchiveUtilsPINVOKE.new_StringList__SWIG_2(capacity), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  private string getitemcopy(int index) {
    string ret = ArchiveUtilsPINVOKE.StringList_getitemcopy(swigCPtr, index);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private string getitem(int index) {
    string ret = ArchiveUtilsPINVOKE.StringList_getitem(swigCPtr, index);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, string val) {
    ArchiveUtilsPINVOKE.StringList_setitem(swigCPtr, index, val);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void AddRange(StringList values) {
    ArchiveUtilsPINVOKE.StringList_AddRange(swigCPtr, StringList.getCPtr(values));
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero pointer yields null. Otherwise the new wrapper owns the returned native list and frees
  /// it on disposal. The pending exception is checked only after wrapping.
  /// </summary>
  public virtual StringList GetRange(int index, int count) {
    IntPtr cPtr = ArchiveUtilsPINVOKE.StringList_GetRange(swigCPtr, index, count);
    StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, true);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void Insert(int index, string x) {
    ArchiveUtilsPINVOKE.StringList_Insert(swigCPtr, index, x);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void InsertRange(int index, StringList values) {
    ArchiveUtilsPINVOKE.StringList_InsertRange(swigCPtr, index, StringList.getCPtr(values));
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void RemoveAt(int index) {
    ArchiveUtilsPINVOKE.StringList_RemoveAt(swigCPtr, index);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void RemoveRange(int index, int count) {
    ArchiveUtilsPINVOKE.StringList_RemoveRange(swigCPtr, index, count);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new owned list of count copies of value, with the same null-on-zero-pointer rule as
  /// GetRange.
  /// </summary>
  public static StringList Repeat(string value, int count) {
    IntPtr cPtr = ArchiveUtilsPINVOKE.StringList_Repeat(value, count);
    StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, true);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void Reverse() {
    ArchiveUtilsPINVOKE.StringList_Reverse__SWIG_0(swigCPtr);
  }

  public virtual void Reverse(int index, int count) {
    ArchiveUtilsPINVOKE.StringList_Reverse__SWIG_1(swigCPtr, index, count);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overwrites elements starting at index with the native contents of values. Native errors are
  /// rethrown.
  /// </summary>
  public virtual void SetRange(int index, StringList values) {
    ArchiveUtilsPINVOKE.StringList_SetRange(swigCPtr, index, StringList.getCPtr(values));
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Contains, IndexOf, LastIndexOf and Remove all search natively and return the native result
  /// unchanged.
  /// </summary>
  public virtual bool Contains(string value) {
    bool ret = ArchiveUtilsPINVOKE.StringList_Contains(swigCPtr, value);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int IndexOf(string value) {
    int ret = ArchiveUtilsPINVOKE.StringList_IndexOf(swigCPtr, value);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int LastIndexOf(string value) {
    int ret = ArchiveUtilsPINVOKE.StringList_LastIndexOf(swigCPtr, value);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool Remove(string value) {
    bool ret = ArchiveUtilsPINVOKE.StringList_Remove(swigCPtr, value);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
