/*
 * Wraps a native recording summary. If the wrapper was created as owner, Dispose or finalization
 * deletes the native summary through delete_RecSummary and then zeroes the pointer. Otherwise it
 * only zeroes the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Summary of the recordings held in an archive database, read from the native object.
/// </summary>
public class RecSummary : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal RecSummary(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null summary maps to a zero handle for native calls.
  /// </summary>
  internal static HandleRef getCPtr(RecSummary obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~RecSummary() {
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
          ArchiveUtilsPINVOKE.delete_RecSummary(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }
}

}
