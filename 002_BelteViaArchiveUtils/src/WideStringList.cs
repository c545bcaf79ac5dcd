/*
 * Wraps a native list of wide strings. Dispose, or the finalizer if Dispose is skipped, frees the
 * native list only when this wrapper owns it, then zeroes the pointer so no later call reaches
 * freed memory.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// A list of UTF-16 strings held on the native side, the wide-string twin of StringList.
/// </summary>
public class WideStringList : global::System.IDisposable {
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

  /// <summary>
  /// Because the ownership flag is cleared and the handle reset under the lock, the native list is
  /// deleted at most once.
  /// </summary>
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
}

}
