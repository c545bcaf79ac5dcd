/*
 * Wraps native performance statistics behind a pointer and an ownership flag. The native object is
 * deleted through delete_PerformanceStats only when this wrapper owns it, and at most once.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Frame rate and bitrate reported with a performance update.
/// </summary>
public class PerformanceStats : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal PerformanceStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PerformanceStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PerformanceStats() {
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
          // Clearing the ownership flag before the delete and zeroing the handle after it stops
          // the finalizer from freeing the object again.
          ArchiveUtilsPINVOKE.delete_PerformanceStats(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }
}

}
