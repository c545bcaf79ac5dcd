/*
 * Wraps a native stream-playback listener so that native code can deliver video frames, audio
 * frames, stream state, errors, bitrate and frame rate, and audio capabilities to C# overrides.
 * The constructor creates and owns the native object, then registers a delegate for each
 * overridden callback. The bridges turn native pointers and ints into managed wrappers and enums
 * before calling the virtual methods. Unlike the other listeners, frame pointers are wrapped with
 * the ownership flag set to false. Dispose or the finalizer deletes the owned native object at
 * most once.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class IStreamPlaybackListener : global::System.IDisposable {
  /// <summary>
  /// Set from the constructor argument. It is true for listeners created through the public
  /// constructor.
  /// </summary>
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;
  /// <summary>
  /// A slot stays null for any callback that is not overridden. The fields keep the delegates
  /// reachable while they are registered with native code.
  /// </summary>
  private SwigDelegateIStreamPlaybackListener_0 swigDelegate0;
  private SwigDelegateIStreamPlaybackListener_1 swigDelegate1;
  private SwigDelegateIStreamPlaybackListener_2 swigDelegate2;
  private SwigDelegateIStreamPlaybackListener_3 swigDelegate3;
  private SwigDelegateIStreamPlaybackListener_4 swigDelegate4;
  private SwigDelegateIStreamPlaybackListener_5 swigDelegate5;

  protected internal IStreamPlaybackListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IStreamPlaybackListener obj) {
    // Null becomes a zero handle, so native code can be given no listener.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IStreamPlaybackListener() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Deletion happens only for owned objects. Every object, owned or not, ends with a zero
    // handle, which makes later calls no-ops.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_IStreamPlaybackListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public IStreamPlaybackListener() : this(ArchiveUtilsPINVOKE.new_IStreamPlaybackListener(), true) {
    // This must follow creation of the native object, because the connect call needs the handle.
    SwigDirectorConnect();
  }

  public virtual void FrameReceived(RGBFrame frame) {
    // Passes the frame's native handle and then rethrows any exception left pending by the call.
    ArchiveUtilsPINVOKE.IStreamPlaybackListener_FrameReceived(swigCPtr, RGBFrame.getCPtr(frame));
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void StreamStateChanged(StreamState state) {
    ArchiveUtilsPINVOKE.IStreamPlaybackListener_StreamStateChanged(swigCPtr, (int)state);
  }

  public virtual void AudioReceived(AudioFrame frame) {
    ArchiveUtilsPINVOKE.IStreamPlaybackListener_AudioReceived(swigCPtr, AudioFrame.getCPtr(frame));
  }

  public virtual void ErrorReceived(StreamError error, string errString) {
    ArchiveUtilsPINVOKE.IStreamPlaybackListener_ErrorReceived(swigCPtr, (int)error, errString);
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void StreamValuesChanged(double bitrate, double fps) {
    ArchiveUtilsPINVOKE.IStreamPlaybackListener_StreamValuesChanged(swigCPtr, bitrate, fps);
  }

  public virtual void StreamCapabilitiesChanged(bool audio_enabled, bool audio_available) {
    // Both flags are passed as separate booleans and are not combined.
    ArchiveUtilsPINVOKE.IStreamPlaybackListener_StreamCapabilitiesChanged(swigCPtr, audio_enabled, audio_available);
  }

  private void SwigDirectorConnect() {
    // FrameReceived is matched on a single RGBFrame parameter. An override with any other
    // signature leaves slot 0 null.
    if (SwigDerivedClassHasMethod("FrameReceived", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIStreamPlaybackListener_0(SwigDirectorMethodFrameReceived);
    if (SwigDerivedClassHasMethod("StreamStateChanged", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIStreamPlaybackListener_1(SwigDirectorMethodStreamStateChanged);
    if (SwigDerivedClassHasMethod("AudioReceived", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIStreamPlaybackListener_2(SwigDirectorMethodAudioReceived);
    if (SwigDerivedClassHasMethod("ErrorReceived", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateIStreamPlaybackListener_3(SwigDirectorMethodErrorReceived);
    if (SwigDerivedClassHasMethod("StreamValuesChanged", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateIStreamPlaybackListener_4(SwigDirectorMethodStreamValuesChanged);
    if (SwigDerivedClassHasMethod("StreamCapabilitiesChanged", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateIStreamPlaybackListener_5(SwigDirectorMethodStreamCapabilitiesChanged);
    // The order of the six delegates must match the native connect parameters.
    ArchiveUtilsPINVOKE.IStreamPlaybackListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5);
  }

  private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
    global::System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // A method declared by this class itself means there is no override, so the check yields
    // false.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IStreamPlaybackListener));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodFrameReceived(IntPtr frame) {
    // The native pointer is first wrapped without ownership, and that wrapper is then passed to
    // another RGBFrame constructor. The override receives the outer object.
    FrameReceived(new RGBFrame(new RGBFrame(frame, false)));
  }

  private void SwigDirectorMethodStreamStateChanged(int state) {
    StreamStateChanged((StreamState)state);
  }

  private void SwigDirectorMethodAudioReceived(IntPtr frame) {
    // A zero pointer reaches the override as null. Any other pointer is wrapped without ownership.
    AudioReceived((frame == IntPtr.Zero) ? null : new AudioFrame(frame, false));
  }

  private void SwigDirectorMethodErrorReceived(int error, string errString) {
    // The error code is cast to StreamError without a range check, and the string is passed
    // through.
    ErrorReceived((StreamError)error, errString);
  }

  private void SwigDirectorMethodStreamValuesChanged(double bitrate, double fps) {
    StreamValuesChanged(bitrate, fps);
  }

  private void SwigDirectorMethodStreamCapabilitiesChanged(bool audio_enabled, bool audio_available) {
    StreamCapabilitiesChanged(audio_enabled, audio_available);
  }

  /// <summary>
  /// These parameter lists are used only for override detection and must match the override
  /// signatures exactly.
  /// </summary>
  private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] { typeof(RGBFrame) };
  private static global::System.Type[] swigMethodTypes1 = new global::System.Type[] { typeof(StreamState) };
  private static global::System.Type[] swigMethodTypes2 = new global::System.Type[] { typeof(AudioFrame) };
  private static global::System.Type[] swigMethodTypes3 = new global::System.Type[] { typeof(StreamError), typeof(string) };
  private static global::System.Type[] swigMethodTypes4 = new global::System.Type[] { typeof(double), typeof(double) };
  private static global::System.Type[] swigMethodTypes5 = new global::System.Type[] { typeof(bool), typeof(bool) };
  /// <summary>
  /// Both frame callbacks receive raw pointers. The bridges decide how those pointers are wrapped.
  /// </summary>
  public delegate void SwigDelegateIStreamPlaybackListener_0(IntPtr frame);
  public delegate void SwigDelegateIStreamPlaybackListener_1(int state);
  public delegate void SwigDelegateIStreamPlaybackListener_2(IntPtr frame);
  public delegate void SwigDelegateIStreamPlaybackListener_3(int error, string errString);
  public delegate void SwigDelegateIStreamPlaybackListener_4(double bitrate, double fps);
  public delegate void SwigDelegateIStreamPlaybackListener_5(bool audio_enabled, bool audio_available);
}

}
