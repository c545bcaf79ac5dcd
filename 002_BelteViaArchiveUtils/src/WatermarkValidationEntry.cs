/*
 * Wraps one native watermark validation entry. An owned entry is deleted through
 * delete_WatermarkValidationEntry on Dispose or finalization. An entry that is not owned is only
 * forgotten, and the native side keeps it.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// One file of a watermark validation session, with the password and encryption mode to open it.
/// </summary>
public class WatermarkValidationEntry : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal WatermarkValidationEntry(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Passing null gives a zero handle, so native code receives a null entry pointer.
  /// </summary>
  internal static HandleRef getCPtr(WatermarkValidationEntry obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~WatermarkValidationEntry() {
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
          ArchiveUtilsPINVOKE.delete_WatermarkValidationEntry(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }
}

}
