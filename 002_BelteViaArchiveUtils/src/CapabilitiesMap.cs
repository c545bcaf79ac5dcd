/*
 * Wraps a native capability map behind a pointer and an ownership flag. Disposing or finalizing
 * releases the native map once, and only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Map from a capability number to whether the session has it, stored in native memory.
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

  /// <summary>
  /// The lock plus the zero check make repeated Dispose calls, or Dispose followed by the
  /// finalizer, a no-op. The flag is cleared before delete_CapabilitiesMap is called.
  /// </summary>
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
}

}
