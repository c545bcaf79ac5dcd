/*
 * Wraps a native SSEEvent that holds two strings, first and second, which can be read and written
 * through properties that call into ArchiveUtilsPINVOKE. An SSEEvent can be built empty, from two
 * strings, or as a copy of another SSEEvent. An owned native object is deleted once, on Dispose or
 * finalization, under the same lock used by the other wrappers.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class SSEEvent : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal SSEEvent(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SSEEvent obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SSEEvent() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_SSEEvent(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public SSEEvent() : this(ArchiveUtilsPINVOKE.new_SSEEvent__SWIG_0(), true) {
  }

  /// <summary>
  /// Calls that pass strings are followed by a pending-exception check. An error the native side
  /// records while handling the strings is thrown here as a managed exception.
  /// </summary>
  public SSEEvent(string first, string second) : this(ArchiveUtilsPINVOKE.new_SSEEvent__SWIG_1(first, second), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null other reaches the native copy as a zero handle through getCPtr. Any exception the
  /// native side records is rethrown.
  /// </summary>
  public SSEEvent(SSEEvent other) : this(ArchiveUtilsPINVOKE.new_SSEEvent__SWIG_2(SSEEvent.getCPtr(other)), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual string first {
    // Both accessors of first and of second check for a pending exception after the native call,
    // so a getter can throw as well as a setter.
    set {
      ArchiveUtilsPINVOKE.SSEEvent_first_set(swigCPtr, value);
      if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = ArchiveUtilsPINVOKE.SSEEvent_first_get(swigCPtr);
      if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public virtual string second {
    set {
      ArchiveUtilsPINVOKE.SSEEvent_second_set(swigCPtr, value);
      if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = ArchiveUtilsPINVOKE.SSEEvent_second_get(swigCPtr);
      if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }
}

}
