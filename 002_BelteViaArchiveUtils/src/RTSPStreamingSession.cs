/*
 * Manages a native RTSP playback session for a URL, with an optional TCP-only transport and
 * optional credentials. It forwards playback control, listener registration, display sizing, audio
 * switching and surface retrieval to ArchiveUtilsPINVOKE. The session owns its native object and
 * releases it under the same lock-and-zero rule as the frame wrapper. Surfaces come back as
 * RGBFrame wrappers, each owning the pointer it was given.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class RTSPStreamingSession : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  protected internal RTSPStreamingSession(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(RTSPStreamingSession obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~RTSPStreamingSession() {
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
          ArchiveUtilsPINVOKE.delete_RTSPStreamingSession(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The three constructors differ only in how many credentials they pass. Each one checks for an
  /// exception recorded by the native constructor and rethrows it, so a failed construction
  /// surfaces here.
  /// </summary>
  public RTSPStreamingSession(string url, bool tcp_only, string username, string password) : this(ArchiveUtilsPINVOKE.new_RTSPStreamingSession__SWIG_0(url, tcp_only, username, password), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public RTSPStreamingSession(string url, bool tcp_only, string username) : this(ArchiveUtilsPINVOKE.new_RTSPStreamingSession__SWIG_1(url, tcp_only, username), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public RTSPStreamingSession(string url, bool tcp_only) : this(ArchiveUtilsPINVOKE.new_RTSPStreamingSession__SWIG_2(url, tcp_only), true) {
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void StartPlayback() {
    ArchiveUtilsPINVOKE.RTSPStreamingSession_StartPlayback(swigCPtr);
  }

  public virtual void StopPlayback() {
    ArchiveUtilsPINVOKE.RTSPStreamingSession_StopPlayback(swigCPtr);
  }

  /// <summary>
  /// The listener is passed as the handle IStreamPlaybackListener.getCPtr returns for it, not as a
  /// managed reference.
  /// </summary>
  public virtual void RegisterListener(IStreamPlaybackListener listener) {
    ArchiveUtilsPINVOKE.RTSPStreamingSession_RegisterListener(swigCPtr, IStreamPlaybackListener.getCPtr(listener));
  }

  public virtual void UnregisterListener(IStreamPlaybackListener listener) {
    ArchiveUtilsPINVOKE.RTSPStreamingSession_UnregisterListener(swigCPtr, IStreamPlaybackListener.getCPtr(listener));
  }

  /// <summary>
  /// Wraps the returned pointer with ownership set, so disposing the RGBFrame hands that pointer to
  /// delete_RGBFrame. Each call produces a separate wrapper.
  /// </summary>
  public virtual RGBFrame GetSurface() {
    RGBFrame ret = new RGBFrame(ArchiveUtilsPINVOKE.RTSPStreamingSession_GetSurface(swigCPtr), true);
    return ret;
  }

  public virtual void EndRendering() {
    ArchiveUtilsPINVOKE.RTSPStreamingSession_EndRendering(swigCPtr);
  }

  /// <summary>
  /// The bool is the native result, passed back unchanged. No pending-exception check follows this
  /// call.
  /// </summary>
  public virtual bool SetDisplaySize(int width, int height) {
    bool ret = ArchiveUtilsPINVOKE.RTSPStreamingSession_SetDisplaySize(swigCPtr, width, height);
    return ret;
  }

  public virtual void EnableAudio(bool enabled) {
    ArchiveUtilsPINVOKE.RTSPStreamingSession_EnableAudio(swigCPtr, enabled);
  }
}

}
