/*
 * Wraps a native list of strings behind the .NET IList<string> interface, marshalling each string
 * across the AndroidAccessorySDKPINVOKE boundary on every read or write. The handle in swigCPtr
 * names the native list, and swigCMemOwn decides whether Dispose or the finalizer deletes it.
 * Lists are created empty, copied from another StringList, built from a managed sequence through
 * repeated Add, or adopted from pointers returned by GetRange and Repeat. After most native calls
 * a SWIGPendingException check turns a stored native error into a managed throw. The nested
 * enumerator reads items by index and compares the live Count with a snapshot to detect a change
 * in length.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace AndroidAccessorySDK {

  public class StringList : IDisposable, IEnumerable, IList<string>, ICollection<string> {
    /// <summary>
    /// Native list handle; zeroed on disposal so later disposal attempts see nothing left to
    /// release. The HandleRef keeps this wrapper reachable for the length of each native call that
    /// uses it.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// Whether this wrapper deletes the native list; false for wrappers that merely view a list
    /// owned elsewhere.
    /// </summary>
    protected bool swigCMemOwn;

    /// <summary>
    /// Adopts a native pointer as is; the list members pass true when wrapping a newly returned
    /// native list.
    /// </summary>
    internal StringList(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// Converts a possibly null wrapper into a handle for native calls; null maps to a zero handle.
    /// </summary>
    internal static HandleRef getCPtr(StringList obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    /// <summary>
    /// Reached only when Dispose was skipped, since Dispose calls GC.SuppressFinalize.
    /// </summary>
    ~StringList() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Serialised by the lock so Dispose and the finalizer cannot both delete. Clearing the
    /// ownership flag before the delete and zeroing the handle afterwards make every later call a
    /// no-op; the disposing flag has no effect.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            AndroidAccessorySDKPINVOKE.delete_StringList(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Creates an empty native list, then adds each element. The foreach casts every element to
    /// string, so a sequence containing a non-string object throws InvalidCastException.
    /// </summary>
    public StringList(IEnumerable c) : this() {
      if (c == null)
        throw new ArgumentNullException("c");
      foreach (string element in c) {
        this.Add(element);
      }
    }

    /// <summary>
    /// Typed counterpart of the previous constructor; it still makes one native Add call per
    /// element.
    /// </summary>
    public StringList(IEnumerable<string> c) : this() {
      if (c == null)
        throw new ArgumentNullException("c");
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
    /// Each get returns a string marshalled from native memory and each set sends one; no index
    /// check is done here, so any native error arrives through the pending-exception check in
    /// getitemcopy or setitem.
    /// </summary>
    public virtual string this[int index]  {
      get {
        return getitemcopy(index);
      }
      set {
        setitem(index, value);
      }
    }

    /// <summary>
    /// A request smaller than the current size throws, and since int and uint widen to long for the
    /// comparison, negative values throw too. For example, with 2 strings, Capacity = 1 throws and
    /// Capacity = 10 reserves 10.
    /// </summary>
    public virtual int Capacity {
      get {
        return (int)capacity();
      }
      set {
        if (value < size())
          throw new ArgumentOutOfRangeException("Capacity");
        reserve((uint)value);
      }
    }

    /// <summary>
    /// Unsigned native size cast to int; the enumerator snapshot and CopyTo bounds come from here.
    /// </summary>
    public virtual int Count {
      get {
        return (int)size();
      }
    }

    /// <summary>
    /// Reports false; no member of this class takes a lock apart from Dispose.
    /// </summary>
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
    /// Validates null, negative arguments, array rank and then both ranges before copying anything.
    /// For example, with Count 3, index 0, count 3, arrayIndex 2 and an array of length 4, 2 + 3
    /// &gt; 4 throws. Each string is then fetched with a separate native call.
    /// </summary>
    public virtual void CopyTo(int index, string[] array, int arrayIndex, int count)
    {
      if (array == null)
        throw new ArgumentNullException("array");
      if (index < 0)
        throw new ArgumentOutOfRangeException("index", "Value is less than zero");
      if (arrayIndex < 0)
        throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
      if (count < 0)
        throw new ArgumentOutOfRangeException("count", "Value is less than zero");
      if (array.Rank > 1)
        throw new ArgumentException("Multi dimensional array.", "array");
      if (index+count > this.Count || arrayIndex+count > array.Length)
        throw new ArgumentException("Number of elements to copy is too large.");
      for (int i=0; i<count; i++)
        array.SetValue(getitemcopy(index+i), arrayIndex+i);
    }

    /// <summary>
    /// Allocates exactly Count slots and fills them all through CopyTo.
    /// </summary>
    public string[] ToArray() {
      string[] array = new string[this.Count];
      this.CopyTo(array);
      return array;
    }

    System.Collections.Generic.IEnumerator<string> System.Collections.Generic.IEnumerable<string>.GetEnumerator() {
      return new StringListEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return new StringListEnumerator(this);
    }

    /// <summary>
    /// Concrete return type lets foreach on a StringList variable avoid the interface; the explicit
    /// overloads return the same enumerator for interface callers.
    /// </summary>
    public StringListEnumerator GetEnumerator() {
      return new StringListEnumerator(this);
    }

    // Type-safe enumerator
    /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
    /// whenever the collection is modified. This has been done for changes in the size of the
    /// collection but not when one of the elements of the collection is modified as it is a bit
    /// tricky to detect unmanaged code that modifies the collection under our feet.
    public sealed class StringListEnumerator : IEnumerator, IEnumerator<string>, IDisposable {
      /// <summary>
      /// Live reference to the list, so items are fetched from native code at each step.
      /// </summary>
      private StringList collectionRef;
      /// <summary>
      /// -1 means not started; otherwise the index of the item last fetched.
      /// </summary>
      private int currentIndex;
      /// <summary>
      /// The last fetched string, or null after a failed MoveNext, Reset or Dispose.
      /// </summary>
      private object currentObject;
      /// <summary>
      /// Length recorded when the enumerator was made, compared with Count on each MoveNext.
      /// </summary>
      private int currentSize;

      public StringListEnumerator(StringList collection) {
        collectionRef = collection;
        currentIndex = -1;
        currentObject = null;
        currentSize = collectionRef.Count;
      }

      // Type-safe iterator Current
      public string Current {
        // The started check comes first; a null cached value is then reported as a modified
        // collection.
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
      object IEnumerator.Current {
        get {
          return Current;
        }
      }

      /// <summary>
      /// Proceeds only if another index exists and the live length still matches the snapshot. For
      /// example, over 2 strings, a RemoveAt before the second call leaves Count 1, so MoveNext
      /// returns false and clears the cached string.
      /// </summary>
      public bool MoveNext() {
        int size = collectionRef.Count;
        bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
        if (moveOkay) {
          currentIndex++;
          currentObject = collectionRef[currentIndex];
        } else {
          currentObject = null;
        }
        return moveOkay;
      }

      /// <summary>
      /// Position is cleared before the length check, so a throw still leaves the enumerator
      /// rewound; the snapshot stays the same, so it keeps throwing until the length returns to its
      /// original value.
      /// </summary>
      public void Reset() {
        currentIndex = -1;
        currentObject = null;
        if (collectionRef.Count != currentSize) {
          throw new InvalidOperationException("Collection modified.");
        }
      }

      /// <summary>
      /// Just forgets the position; the list is not disposed along with the enumerator.
      /// </summary>
      public void Dispose() {
        currentIndex = -1;
        currentObject = null;
      }
    }

    /// <summary>
    /// New empty native list owned by this wrapper.
    /// </summary>
    public StringList() : this(AndroidAccessorySDKPINVOKE.new_StringList__SWIG_0(), true) {
    }

    /// <summary>
    /// Native copy constructor; a null other is sent as a zero handle.
    /// </summary>
    public StringList(StringList other) : this(AndroidAccessorySDKPINVOKE.new_StringList__SWIG_1(StringList.getCPtr(other)), true) {
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Passes capacity to native code, with errors reported through the pending-exception check.
    /// </summary>
    public StringList(int capacity) : this(AndroidAccessorySDKPINVOKE.new_StringList__SWIG_2(capacity), true) {
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// The read path used by the indexer, CopyTo and the enumerator.
    /// </summary>
    private string getitemcopy(int index) {
      string ret = AndroidAccessorySDKPINVOKE.StringList_getitemcopy(swigCPtr, index);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    private string getitem(int index) {
      string ret = AndroidAccessorySDKPINVOKE.StringList_getitem(swigCPtr, index);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    private void setitem(int index, string val) {
      AndroidAccessorySDKPINVOKE.StringList_setitem(swigCPtr, index, val);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Whole-list append in one native call; a null values becomes a zero handle.
    /// </summary>
    public virtual void AddRange(StringList values) {
      AndroidAccessorySDKPINVOKE.StringList_AddRange(swigCPtr, StringList.getCPtr(values));
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Null when native code returns a zero pointer; otherwise the returned list is owned and
    /// deleted by its new wrapper.
    /// </summary>
    public virtual StringList GetRange(int index, int count) {
      IntPtr cPtr = AndroidAccessorySDKPINVOKE.StringList_GetRange(swigCPtr, index, count);
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, true);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public virtual void Insert(int index, string x) {
      AndroidAccessorySDKPINVOKE.StringList_Insert(swigCPtr, index, x);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    public virtual void InsertRange(int index, StringList values) {
      AndroidAccessorySDKPINVOKE.StringList_InsertRange(swigCPtr, index, StringList.getCPtr(values));
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    public virtual void RemoveAt(int index) {
      AndroidAccessorySDKPINVOKE.StringList_RemoveAt(swigCPtr, index);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    public virtual void RemoveRange(int index, int count) {
      AndroidAccessorySDKPINVOKE.StringList_RemoveRange(swigCPtr, index, count);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Static factory; native code builds the list from value and count, and the wrapper owns it.
    /// </summary>
    public static StringList Repeat(string value, int count) {
      IntPtr cPtr = AndroidAccessorySDKPINVOKE.StringList_Repeat(value, count);
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, true);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public virtual void Reverse() {
      AndroidAccessorySDKPINVOKE.StringList_Reverse__SWIG_0(swigCPtr);
    }

    public virtual void Reverse(int index, int count) {
      AndroidAccessorySDKPINVOKE.StringList_Reverse__SWIG_1(swigCPtr, index, count);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    public virtual void SetRange(int index, StringList values) {
      AndroidAccessorySDKPINVOKE.StringList_SetRange(swigCPtr, index, StringList.getCPtr(values));
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// One native call per string; any native error is rethrown through the pending-exception
    /// check.
    /// </summary>
    public virtual void Add(string x) {
      AndroidAccessorySDKPINVOKE.StringList_Add(swigCPtr, x);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Unsigned native length, read by Count and the Capacity setter.
    /// </summary>
    private uint size() {
      uint ret = AndroidAccessorySDKPINVOKE.StringList_size(swigCPtr);
      return ret;
    }

    private uint capacity() {
      uint ret = AndroidAccessorySDKPINVOKE.StringList_capacity(swigCPtr);
      return ret;
    }

    /// <summary>
    /// Unsigned argument, which is why the Capacity setter rejects negatives before calling it.
    /// </summary>
    private void reserve(uint n) {
      AndroidAccessorySDKPINVOKE.StringList_reserve(swigCPtr, n);
    }

    public virtual void Clear() {
      AndroidAccessorySDKPINVOKE.StringList_Clear(swigCPtr);
    }

    /// <summary>
    /// The search runs in native code on the marshalled string.
    /// </summary>
    public virtual bool Contains(string value) {
      bool ret = AndroidAccessorySDKPINVOKE.StringList_Contains(swigCPtr, value);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public virtual int IndexOf(string value) {
      int ret = AndroidAccessorySDKPINVOKE.StringList_IndexOf(swigCPtr, value);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public virtual int LastIndexOf(string value) {
      int ret = AndroidAccessorySDKPINVOKE.StringList_LastIndexOf(swigCPtr, value);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public virtual bool Remove(string value) {
      bool ret = AndroidAccessorySDKPINVOKE.StringList_Remove(swigCPtr, value);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }
}
