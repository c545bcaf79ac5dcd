using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

/// <summary>
/// Receives the frames, audio, state changes and errors of an archive playback session. Override the methods to receive the callbacks; only overridden methods are connected.
/// </summary>
public class IArchivePlaybackListener : global::System.IDisposable {
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;
  /// <summary>
  /// These fields keep the delegates alive while native code holds their function pointers.
  /// </summary>
  private SwigDelegateIArchivePlaybackListener_0 swigDelegate0;
  private SwigDelegateIArchivePlaybackListener_1 swigDelegate1;
  private SwigDelegateIArchivePlaybackListener_2 swigDelegate2;
  private SwigDelegateIArchivePlaybackListener_3 swigDelegate3;
  private SwigDelegateIArchivePlaybackListener_4 swigDelegate4;

  protected internal IArchivePlaybackListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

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

  public IArchivePlaybackListener() : this(ArchiveUtilsPINVOKE.new_IArchivePlaybackListener(), true) {
    SwigDirectorConnect();
  }

  public virtual void FrameReceived(RGBFrame frame) {
    ArchiveUtilsPINVOKE.IArchivePlaybackListener_FrameReceived(swigCPtr, RGBFrame.getCPtr(frame));
  }

  public virtual void PlaybackStateChanged(MediaSessionState state) {
    ArchiveUtilsPINVOKE.IArchivePlaybackListener_PlaybackStateChanged(swigCPtr, (int)state);
  }

  public virtual void AudioReceived(AudioFrame frame) {
    ArchiveUtilsPINVOKE.IArchivePlaybackListener_AudioReceived(swigCPtr, AudioFrame.getCPtr(frame));
  }

  public virtual void AnalyticsReceived() {
    ArchiveUtilsPINVOKE.IArchivePlaybackListener_AnalyticsReceived(swigCPtr);
  }

  public virtual void ErrorReceived(PlatformError error, string errString) {
    ArchiveUtilsPINVOKE.IArchivePlaybackListener_ErrorReceived(swigCPtr, (int)error, errString);
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("FrameReceived", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIArchivePlaybackListener_0(SwigDirectorMethodFrameReceived);
    if (SwigDerivedClassHasMethod("PlaybackStateChanged", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIArchivePlaybackListener_1(SwigDirectorMethodPlaybackStateChanged);
    if (SwigDerivedClassHasMethod("AudioReceived", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIArchivePlaybackListener_2(SwigDirectorMethodAudioReceived);
    if (SwigDerivedClassHasMethod("AnalyticsReceived", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateIArchivePlaybackListener_3(SwigDirectorMethodAnalyticsReceived);
    if (SwigDerivedClassHasMethod("ErrorReceived", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateIArchivePlaybackListener_4(SwigDirectorMethodErrorReceived);
    // Methods that were not overridden pass null delegates.
    ArchiveUtilsPINVOKE.IArchivePlaybackListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4);
  }

  private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
    global::System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IArchivePlaybackListener));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodFrameReceived(IntPtr frame) {
    FrameReceived((frame == IntPtr.Zero) ? null : new RGBFrame(frame, false));
  }

  private void SwigDirectorMethodPlaybackStateChanged(int state) {
    PlaybackStateChanged((MediaSessionState)state);
  }

  private void SwigDirectorMethodAudioReceived(IntPtr frame) {
    AudioReceived((frame == IntPtr.Zero) ? null : new AudioFrame(frame, false));
  }

  private void SwigDirectorMethodAnalyticsReceived() {
    AnalyticsReceived();
  }

  private void SwigDirectorMethodErrorReceived(int error, string errString) {
    ErrorReceived((PlatformError)error, errString);
  }

  private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] { typeof(RGBFrame) };
  private static global::System.Type[] swigMethodTypes1 = new global::System.Type[] { typeof(MediaSessionState) };
  private static global::System.Type[] swigMethodTypes2 = new global::System.Type[] { typeof(AudioFrame) };
  private static global::System.Type[] swigMethodTypes3 = new global::System.Type[] {  };
  private static global::System.Type[] swigMethodTypes4 = new global::System.Type[] { typeof(PlatformError), typeof(string) };
  public delegate void SwigDelegateIArchivePlaybackListener_0(IntPtr frame);
  public delegate void SwigDelegateIArchivePlaybackListener_1(int state);
  public delegate void SwigDelegateIArchivePlaybackListener_2(IntPtr frame);
  public delegate void SwigDelegateIArchivePlaybackListener_3();
  public delegate void SwigDelegateIArchivePlaybackListener_4(int error, string errString);
}

}
