using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// A list of UTF-16 strings held on the native side, the wide-string twin of StringList. Every
/// read and write crosses into native code.
/// </summary>
public class WideStringList : global::System.IDisposable, global::System.Collections.Generic.IEnumerable<string> {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal WideStringList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(WideStringList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~WideStringList() {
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
          ArchiveUtilsPINVOKE.delete_WideStringList(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public WideStringList(IEnumerable<string> c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (string element in c) {
      this.Add(element);
    }
  }

  public string this[int index]  {
    get {
      return getitemcopy(index);
    }
    set {
      setitem(index, value);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  public IEnumerator<string> GetEnumerator() {
    int count = Count;
    for (int i = 0; i < count; i++)
      yield return getitemcopy(i);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }

  public WideStringList() : this(ArchiveUtilsPINVOKE.new_WideStringList__SWIG_0(), true) {
  }

  public void Clear() {
    ArchiveUtilsPINVOKE.WideStringList_Clear(swigCPtr);
  }

  public void Add(string x) {
    ArchiveUtilsPINVOKE.WideStringList_Add(swigCPtr, x);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    return ArchiveUtilsPINVOKE.WideStringList_size(swigCPtr);
  }

  private string getitemcopy(int index) {
    string ret = ArchiveUtilsPINVOKE.WideStringList_getitemcopy(swigCPtr, index);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, string val) {
    ArchiveUtilsPINVOKE.WideStringList_setitem(swigCPtr, index, val);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
