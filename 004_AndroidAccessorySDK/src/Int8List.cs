/*
 * Wraps a native list of signed bytes behind the .NET IList<sbyte> interface. Every read, write
 * and size query is a call through AndroidAccessorySDKPINVOKE on the handle in swigCPtr.
 * Constructors either adopt a pointer the native side already made or ask it for a new list, and
 * swigCMemOwn records whether Dispose or the finalizer must delete that list. Calls that can fail
 * natively are mostly followed by a SWIGPendingException check, which rethrows the stored native
 * error as a managed exception. The nested enumerator walks the list by index and re-reads Count
 * on each step to notice a change in length.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace AndroidAccessorySDK {

  public class Int8List : IDisposable, IEnumerable, IList<sbyte>, ICollection<sbyte> {
    /// <summary>
    /// Handle to the native list, replaced by a zero handle once disposed; that zero is how Dispose
    /// recognises an already released wrapper. Pairing it with this wrapper in a HandleRef keeps
    /// the wrapper from being collected while a native call using it is still running.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// True when this wrapper must delete the native list; wrappers built with false leave that
    /// memory to whoever created it.
    /// </summary>
    protected bool swigCMemOwn;

    /// <summary>
    /// Adopts an existing native pointer; GetRange and Repeat pass true, so the lists they return
    /// free their own native memory.
    /// </summary>
    internal Int8List(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// Lets native calls take another list as an argument; a null wrapper becomes a zero handle
    /// instead of causing a NullReferenceException here.
    /// </summary>
    internal static HandleRef getCPtr(Int8List obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    /// <summary>
    /// Runs only when Dispose was never called, because Dispose suppresses finalization.
    /// </summary>
    ~Int8List() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The lock and the zero-handle test make a second call, or one racing the finalizer, do
    /// nothing. Ownership is cleared before the native delete so that delete cannot run twice, and
    /// the handle is zeroed whether or not this wrapper owned the memory. The disposing flag is not
    /// consulted.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            AndroidAccessorySDKPINVOKE.delete_Int8List(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Starts from an empty native list and appends one item per native call. The foreach casts
    /// each element to sbyte, so a sequence holding anything else, such as boxed ints, throws
    /// InvalidCastException.
    /// </summary>
    public Int8List(IEnumerable c) : this() {
      if (c == null)
        throw new ArgumentNullException("c");
      foreach (sbyte element in c) {
        this.Add(element);
      }
    }

    /// <summary>
    /// Same as the non-generic overload without the cast; each element still costs one native Add
    /// call, whereas the constructor taking an Int8List needs only a single native call.
    /// </summary>
    public Int8List(IEnumerable<sbyte> c) : this() {
      if (c == null)
        throw new ArgumentNullException("c");
      foreach (sbyte element in c) {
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
    /// No index check happens here; any native error comes back through the pending-exception check
    /// in getitemcopy or setitem.
    /// </summary>
    public virtual sbyte this[int index]  {
      get {
        return getitemcopy(index);
      }
      set {
        setitem(index, value);
      }
    }

    /// <summary>
    /// Setting a value below the current Count throws. The int is compared with the uint size after
    /// both widen to long, so any negative value also throws instead of becoming a huge unsigned
    /// request. For example, with 5 items, Capacity = 3 throws and Capacity = 16 passes 16 to
    /// reserve.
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
    /// Casts the native unsigned size to int; CopyTo, ToArray and the enumerator all rely on this
    /// value.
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

    public void CopyTo(sbyte[] array)
    {
      CopyTo(0, array, 0, this.Count);
    }

    public void CopyTo(sbyte[] array, int arrayIndex)
    {
      CopyTo(0, array, arrayIndex, this.Count);
    }

    /// <summary>
    /// Checks run in order: null array, each negative argument, a multidimensional array, then both
    /// ranges. For example, with Count 4, index 2 and count 3 give 5 &gt; 4 and throw before
    /// anything is copied. Each element is then read with its own native call and stored through
    /// Array.SetValue.
    /// </summary>
    public virtual void CopyTo(int index, sbyte[] array, int arrayIndex, int count)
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
    /// Sizes the array to Count once, then copies every element; an empty list yields an empty
    /// array.
    /// </summary>
    public sbyte[] ToArray() {
      sbyte[] array = new sbyte[this.Count];
      this.CopyTo(array);
      return array;
    }

    System.Collections.Generic.IEnumerator<sbyte> System.Collections.Generic.IEnumerable<sbyte>.GetEnumerator() {
      return new Int8ListEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return new Int8ListEnumerator(this);
    }

    /// <summary>
    /// Returns the concrete enumerator type, so foreach over an Int8List variable binds to it
    /// directly; the two explicit overloads serve callers that see only the interfaces.
    /// </summary>
    public Int8ListEnumerator GetEnumerator() {
      return new Int8ListEnumerator(this);
    }

    // Type-safe enumerator
    /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
    /// whenever the collection is modified. This has been done for changes in the size of the
    /// collection but not when one of the elements of the collection is modified as it is a bit
    /// tricky to detect unmanaged code that modifies the collection under our feet.
    public sealed class Int8ListEnumerator : IEnumerator, IEnumerator<sbyte>, IDisposable {
      /// <summary>
      /// The list being walked; the enumerator holds no copy, so every step reads live native data.
      /// </summary>
      private Int8List collectionRef;
      /// <summary>
      /// Position of the current element; -1 before the first MoveNext and after Reset or Dispose.
      /// </summary>
      private int currentIndex;
      /// <summary>
      /// Boxed copy of the current element, or null when no element is held.
      /// </summary>
      private object currentObject;
      /// <summary>
      /// Count captured at construction; MoveNext stops once the live count differs from it.
      /// </summary>
      private int currentSize;

      public Int8ListEnumerator(Int8List collection) {
        collectionRef = collection;
        currentIndex = -1;
        currentObject = null;
        currentSize = collectionRef.Count;
      }

      // Type-safe iterator Current
      public sbyte Current {
        // Tests the index state first, then reports a missing cached value as a modified
        // collection.
        get {
          if (currentIndex == -1)
            throw new InvalidOperationException("Enumeration not started.");
          if (currentIndex > currentSize - 1)
            throw new InvalidOperationException("Enumeration finished.");
          if (currentObject == null)
            throw new InvalidOperationException("Collection modified.");
          return (sbyte)currentObject;
        }
      }

      // Type-unsafe IEnumerator.Current
      object IEnumerator.Current {
        get {
          return Current;
        }
      }

      /// <summary>
      /// Advances only while the next index is in range and the live count still equals the
      /// snapshot. For example, over 3 items, a call made after an Add sees Count 4, returns false
      /// and clears currentObject, so a following Current throws "Collection modified."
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
      /// Rewinds before checking, so even when it throws the enumerator is back at the start; the
      /// snapshot is not refreshed, so after a length change it keeps throwing.
      /// </summary>
      public void Reset() {
        currentIndex = -1;
        currentObject = null;
        if (collectionRef.Count != currentSize) {
          throw new InvalidOperationException("Collection modified.");
        }
      }

      /// <summary>
      /// Only clears the position; the enumerator owns no native memory.
      /// </summary>
      public void Dispose() {
        currentIndex = -1;
        currentObject = null;
      }
    }

    /// <summary>
    /// Asks the native side for a new empty list and takes ownership of it.
    /// </summary>
    public Int8List() : this(AndroidAccessorySDKPINVOKE.new_Int8List__SWIG_0(), true) {
    }

    /// <summary>
    /// A null other reaches the native constructor as a zero handle through getCPtr.
    /// </summary>
    public Int8List(Int8List other) : this(AndroidAccessorySDKPINVOKE.new_Int8List__SWIG_1(Int8List.getCPtr(other)), true) {
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// capacity goes straight to native code; any native error surfaces through the
    /// pending-exception check.
    /// </summary>
    public Int8List(int capacity) : this(AndroidAccessorySDKPINVOKE.new_Int8List__SWIG_2(capacity), true) {
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Returns the element by value; the indexer, CopyTo and the enumerator all read through this
    /// method.
    /// </summary>
    private sbyte getitemcopy(int index) {
      sbyte ret = AndroidAccessorySDKPINVOKE.Int8List_getitemcopy(swigCPtr, index);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    private sbyte getitem(int index) {
      sbyte ret = AndroidAccessorySDKPINVOKE.Int8List_getitem(swigCPtr, index);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    private void setitem(int index, sbyte val) {
      AndroidAccessorySDKPINVOKE.Int8List_setitem(swigCPtr, index, val);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Appends values in a single native call; a null values is passed as a zero handle.
    /// </summary>
    public virtual void AddRange(Int8List values) {
      AndroidAccessorySDKPINVOKE.Int8List_AddRange(swigCPtr, Int8List.getCPtr(values));
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// A zero pointer from native code yields null; otherwise the new wrapper owns the returned
    /// native list and deletes it on disposal.
    /// </summary>
    public virtual Int8List GetRange(int index, int count) {
      IntPtr cPtr = AndroidAccessorySDKPINVOKE.Int8List_GetRange(swigCPtr, index, count);
      Int8List ret = (cPtr == IntPtr.Zero) ? null : new Int8List(cPtr, true);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public virtual void Insert(int index, sbyte x) {
      AndroidAccessorySDKPINVOKE.Int8List_Insert(swigCPtr, index, x);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    public virtual void InsertRange(int index, Int8List values) {
      AndroidAccessorySDKPINVOKE.Int8List_InsertRange(swigCPtr, index, Int8List.getCPtr(values));
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    public virtual void RemoveAt(int index) {
      AndroidAccessorySDKPINVOKE.Int8List_RemoveAt(swigCPtr, index);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    public virtual void RemoveRange(int index, int count) {
      AndroidAccessorySDKPINVOKE.Int8List_RemoveRange(swigCPtr, index, count);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Creates a new owned native list from value and count, returning null if native code gives
    /// back a zero pointer.
    /// </summary>
    public static Int8List Repeat(sbyte value, int count) {
      IntPtr cPtr = AndroidAccessorySDKPINVOKE.Int8List_Repeat(value, count);
      Int8List ret = (cPtr == IntPtr.Zero) ? null : new Int8List(cPtr, true);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public virtual void Reverse() {
      AndroidAccessorySDKPINVOKE.Int8List_Reverse__SWIG_0(swigCPtr);
    }

    public virtual void Reverse(int index, int count) {
      AndroidAccessorySDKPINVOKE.Int8List_Reverse__SWIG_1(swigCPtr, index, count);
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    public virtual void SetRange(int index, Int8List values) {
      AndroidAccessorySDKPINVOKE.Int8List_SetRange(swigCPtr, index, Int8List.getCPtr(values));
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    public virtual void Add(sbyte x) {
      AndroidAccessorySDKPINVOKE.Int8List_Add(swigCPtr, x);
    }

    /// <summary>
    /// Native size as unsigned; Count and the Capacity setter are its users.
    /// </summary>
    private uint size() {
      uint ret = AndroidAccessorySDKPINVOKE.Int8List_size(swigCPtr);
      return ret;
    }

    private uint capacity() {
      uint ret = AndroidAccessorySDKPINVOKE.Int8List_capacity(swigCPtr);
      return ret;
    }

    /// <summary>
    /// Takes a uint, so callers must reject negative values first, as the Capacity setter does.
    /// </summary>
    private void reserve(uint n) {
      AndroidAccessorySDKPINVOKE.Int8List_reserve(swigCPtr, n);
    }

    public virtual void Clear() {
      AndroidAccessorySDKPINVOKE.Int8List_Clear(swigCPtr);
    }

    public virtual bool Contains(sbyte value) {
      bool ret = AndroidAccessorySDKPINVOKE.Int8List_Contains(swigCPtr, value);
      return ret;
    }

    public virtual int IndexOf(sbyte value) {
      int ret = AndroidAccessorySDKPINVOKE.Int8List_IndexOf(swigCPtr, value);
      return ret;
    }

    public virtual int LastIndexOf(sbyte value) {
      int ret = AndroidAccessorySDKPINVOKE.Int8List_LastIndexOf(swigCPtr, value);
      return ret;
    }

    public virtual bool Remove(sbyte value) {
      bool ret = AndroidAccessorySDKPINVOKE.Int8List_Remove(swigCPtr, value);
      return ret;
    }
  }
}
