/*
 * Wraps a native local-viewer-session listener. When this wrapper owns the native object, Dispose
 * or the finalizer deletes it once. A second Dispose finds a zero handle and does nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Receives the state changes of a local viewer session, with the error that caused them.
/// </summary>
public class ILocalViewerSessionListener : global::System.IDisposable {
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;

  protected internal ILocalViewerSessionListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ILocalViewerSessionListener obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ILocalViewerSessionListener() {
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
          ArchiveUtilsPINVOKE.delete_ILocalViewerSessionListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The state and its error code come together in one call as two 32-bit ints.
  /// </summary>
  public delegate void SwigDelegateILocalViewerSessionListener_0(int state, int error);
}

}
