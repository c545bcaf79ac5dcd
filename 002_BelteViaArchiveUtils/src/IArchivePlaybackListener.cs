/*
 * Wraps a native playback listener and declares the callback shapes the native side uses to call
 * it. The wrapper frees the native listener on Dispose or finalization only if it owns it, and
 * then drops the pointer so later calls see a zero handle.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Receives the frames, audio, state changes and errors of an archive playback session.
/// </summary>
public class IArchivePlaybackListener : global::System.IDisposable {
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;

  protected internal IArchivePlaybackListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null listener is passed to native code as a zero handle.
  /// </summary>
  internal static HandleRef getCPtr(IArchivePlaybackListener obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IArchivePlaybackListener() {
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
          ArchiveUtilsPINVOKE.delete_IArchivePlaybackListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The native side calls through these shapes. Frames arrive as raw native pointers, a state
  /// arrives as a 32-bit int, one callback takes no arguments, and an error comes as an int code
  /// together with a message string.
  /// </summary>
  public delegate void SwigDelegateIArchivePlaybackListener_0(IntPtr frame);
  public delegate void SwigDelegateIArchivePlaybackListener_1(int state);
  public delegate void SwigDelegateIArchivePlaybackListener_2(IntPtr frame);
  public delegate void SwigDelegateIArchivePlaybackListener_3();
  public delegate void SwigDelegateIArchivePlaybackListener_4(int error, string errString);
}

}
