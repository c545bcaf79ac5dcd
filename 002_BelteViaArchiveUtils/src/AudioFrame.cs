/*
 * Holds the pointer to a native audio frame together with a flag saying whether this wrapper owns
 * it. Dispose, or the finalizer if Dispose never runs, deletes the native frame through
 * delete_AudioFrame only when the flag is set, then forgets the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Managed wrapper over a native audio frame, the audio counterpart of RGBFrame.
/// </summary>
public class AudioFrame : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal AudioFrame(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so the native call receives a null pointer rather than
  /// failing in managed code.
  /// </summary>
  internal static HandleRef getCPtr(AudioFrame obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~AudioFrame() {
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
          ArchiveUtilsPINVOKE.delete_AudioFrame(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }
}

}
