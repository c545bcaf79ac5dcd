/*
 * Wraps a native playback session built from one file path or a StringList of files, plus an
 * encryption mode, a channel number and an optional password. Each constructor creates the native
 * object first, takes ownership of it, then throws any exception the native side left pending.
 * Playback is driven by the StartPlayback overloads, StopPlayback and SetSpeed. Listeners are
 * attached or removed by handing their native pointer to the session, and none of these control
 * calls checks for a pending exception.
 */
namespace BelteVia.ArchiveUtils {
using System;
using System.Runtime.InteropServices;

public class ArchivePlaybackSession : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal ArchivePlaybackSession(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ArchivePlaybackSession obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ArchivePlaybackSession() {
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
          ArchiveUtilsPINVOKE.delete_ArchivePlaybackSession(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The enum is passed as its int value. The exception check runs only after the chained
  /// constructor has stored the pointer, so a throw here still leaves a wrapper whose finalizer
  /// releases whatever native object was created.
  /// </summary>
  public ArchivePlaybackSession(string filepath, ArchiveEncryptionType mode, int channel_num, string password) : this(ArchiveUtilsPINVOKE.new_ArchivePlaybackSession__SWIG_0(filepath, (int)mode, channel_num, password), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public ArchivePlaybackSession(string filepath, ArchiveEncryptionType mode, int channel_num) : this(ArchiveUtilsPINVOKE.new_ArchivePlaybackSession__SWIG_1(filepath, (int)mode, channel_num), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public ArchivePlaybackSession(StringList files, ArchiveEncryptionType mode, int channel_num, string password) : this(ArchiveUtilsPINVOKE.new_ArchivePlaybackSession__SWIG_2(StringList.getCPtr(files), (int)mode, channel_num, password), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public ArchivePlaybackSession(StringList files, ArchiveEncryptionType mode, int channel_num) : this(ArchiveUtilsPINVOKE.new_ArchivePlaybackSession__SWIG_3(StringList.getCPtr(files), (int)mode, channel_num), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void StartPlayback(float speed) {
    ArchiveUtilsPINVOKE.ArchivePlaybackSession_StartPlayback__SWIG_0(swigCPtr, speed);
  }

  public virtual void StartPlayback() {
    ArchiveUtilsPINVOKE.ArchivePlaybackSession_StartPlayback__SWIG_1(swigCPtr);
  }

  public virtual void StopPlayback() {
    ArchiveUtilsPINVOKE.ArchivePlaybackSession_StopPlayback(swigCPtr);
  }

  /// <summary>
  /// Overload choice follows C# conversion rules. StartPlayback(5) binds to this long timestamp
  /// overload because int to long beats int to float, while StartPlayback(1.5f) binds to the speed
  /// overload.
  /// </summary>
  public virtual void StartPlayback(long utc_timestamp, float speed) {
    ArchiveUtilsPINVOKE.ArchivePlaybackSession_StartPlayback__SWIG_2(swigCPtr, utc_timestamp, speed);
  }

  public virtual void StartPlayback(long utc_timestamp) {
    ArchiveUtilsPINVOKE.ArchivePlaybackSession_StartPlayback__SWIG_3(swigCPtr, utc_timestamp);
  }

  /// <summary>
  /// The session keeps no managed reference to listener, and a null listener passes a zero pointer.
  /// </summary>
  public virtual void RegisterListener(IArchivePlaybackListener listener) {
    ArchiveUtilsPINVOKE.ArchivePlaybackSession_RegisterListener(swigCPtr, IArchivePlaybackListener.getCPtr(listener));
  }

  public virtual void UnregisterListener(IArchivePlaybackListener listener) {
    ArchiveUtilsPINVOKE.ArchivePlaybackSession_UnregisterListener(swigCPtr, IArchivePlaybackListener.getCPtr(listener));
  }

  public virtual void SetSpeed(float speed) {
    ArchiveUtilsPINVOKE.ArchivePlaybackSession_SetSpeed(swigCPtr, speed);
  }

}

}
