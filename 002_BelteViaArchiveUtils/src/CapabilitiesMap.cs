using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Map from a capability number to whether the session has it, stored in native memory. Every
/// read goes through native calls.
/// </summary>
public class CapabilitiesMap : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal CapabilitiesMap(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CapabilitiesMap obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CapabilitiesMap() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_CapabilitiesMap(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual bool this[int key]  {
    get { return getitem(key); }
    set { setitem(key, value); }
  }

  public virtual int Count {
    get {
      return (int)size();
    }
  }

  /// <summary>
  /// Builds a new list on every call; the native iterator is destroyed after exactly Count keys.
  /// </summary>
  public virtual ICollection<int> Keys {
    get {
      ICollection<int> keys = new List<int>();
      int size = this.Count;
      if (size > 0) {
        IntPtr iter = this.create_iterator_begin();
        for (int i = 0; i < size; i++)
          keys.Add(this.get_next_key(iter));
        this.destroy_iterator(iter);
      }
      return keys;
    }
  }

  public CapabilitiesMap() : this(ArchiveUtilsPINVOKE.new_CapabilitiesMap__SWIG_0(), true) {
  }

  private uint size() {
    return ArchiveUtilsPINVOKE.CapabilitiesMap_size(swigCPtr);
  }

  private bool getitem(int key) {
    bool ret = ArchiveUtilsPINVOKE.CapabilitiesMap_getitem(swigCPtr, key);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int key, bool x) {
    ArchiveUtilsPINVOKE.CapabilitiesMap_setitem(swigCPtr, key, x);
  }

  public virtual bool ContainsKey(int key) {
    return ArchiveUtilsPINVOKE.CapabilitiesMap_ContainsKey(swigCPtr, key);
  }

  private IntPtr create_iterator_begin() {
    return ArchiveUtilsPINVOKE.CapabilitiesMap_create_iterator_begin(swigCPtr);
  }

  private int get_next_key(IntPtr swigiterator) {
    return ArchiveUtilsPINVOKE.CapabilitiesMap_get_next_key(swigCPtr, swigiterator);
  }

  private void destroy_iterator(IntPtr swigiterator) {
    ArchiveUtilsPINVOKE.CapabilitiesMap_destroy_iterator(swigCPtr, swigiterator);
  }
}

}
