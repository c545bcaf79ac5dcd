/*
 * Wraps a native SessionError object that managed code can create and release but not query,
 * because only construction and disposal are exposed. When owned, the native object is deleted
 * once, on Dispose or finalization, under a lock that keeps the two from racing.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class SessionError : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal SessionError(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SessionError obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SessionError() {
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
          ArchiveUtilsPINVOKE.delete_SessionError(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a new native object that this wrapper owns.
  /// </summary>
  public SessionError() : this(ArchiveUtilsPINVOKE.new_SessionError(), true) {
  }
}

}
