/*
 * Wraps a native watermark-validation listener so that native code can report validation progress
 * and session state changes to C# overrides. The constructor creates and owns the native object,
 * then connects the Progress and StateNotification callbacks if a subclass overrides them. The
 * Progress bridge wraps the last completed entry's pointer with the ownership flag set to true.
 * The state arrives as an int and is cast to its enum. Dispose or the finalizer deletes the owned
 * native object once and clears the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils {

public class IWatermarkValidationListener : global::System.IDisposable {
  /// <summary>
  /// Cleared just before the native delete, so the object is never deleted twice.
  /// </summary>
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;
  /// <summary>
  /// Slot 0 is Progress and slot 1 is StateNotification. Either slot stays null unless that method
  /// is overridden.
  /// </summary>
  private SwigDelegateIWatermarkValidationListener_0 swigDelegate0;
  private SwigDelegateIWatermarkValidationListener_1 swigDelegate1;

  protected internal IWatermarkValidationListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IWatermarkValidationListener obj) {
    // Null maps to a zero handle rather than throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IWatermarkValidationListener() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Repeated or concurrent disposal is harmless: the first call zeroes the handle and later
    // calls find nothing to release.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ArchiveUtilsPINVOKE.delete_IWatermarkValidationListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public IWatermarkValidationListener() : this(ArchiveUtilsPINVOKE.new_IWatermarkValidationListener(), true) {
    // Callbacks can be connected only after the native object has been created.
    SwigDirectorConnect();
  }

  public virtual void Progress(int totalNumber, int remaining, WatermarkValidationEntry lastCompleted) {
    // The entry's handle is passed along with the two counts, and a pending exception is rethrown
    // afterwards.
    ArchiveUtilsPINVOKE.IWatermarkValidationListener_Progress(swigCPtr, totalNumber, remaining, WatermarkValidationEntry.getCPtr(lastCompleted));
    if (ArchiveUtilsPINVOKE.SWIGPendingException.Pending) throw ArchiveUtilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void StateNotification(EWatermarkValidationSessionState state) {
    ArchiveUtilsPINVOKE.IWatermarkValidationListener_StateNotification(swigCPtr, (int)state);
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("Progress", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIWatermarkValidationListener_0(SwigDirectorMethodProgress);
    if (SwigDerivedClassHasMethod("StateNotification", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIWatermarkValidationListener_1(SwigDirectorMethodStateNotification);
    // Passes null for any callback the subclass leaves alone.
    ArchiveUtilsPINVOKE.IWatermarkValidationListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
  }

  private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
    global::System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // True only when the matching method is declared in a subclass of this class.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IWatermarkValidationListener));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodProgress(int totalNumber, int remaining, IntPtr lastCompleted) {
    // The entry pointer is wrapped with the ownership flag set to true. The counts are passed
    // through unchecked, so nothing here enforces that remaining is at most totalNumber.
    Progress(totalNumber, remaining, new WatermarkValidationEntry(lastCompleted, true));
  }

  private void SwigDirectorMethodStateNotification(int state) {
    // An int outside the enum's named values is still cast and passed on.
    StateNotification((EWatermarkValidationSessionState)state);
  }

  /// <summary>
  /// Progress is detected only with the exact parameter order int, int, WatermarkValidationEntry.
  /// </summary>
  private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] { typeof(int), typeof(int), typeof(WatermarkValidationEntry) };
  private static global::System.Type[] swigMethodTypes1 = new global::System.Type[] { typeof(EWatermarkValidationSessionState) };
  public delegate void SwigDelegateIWatermarkValidationListener_0(int totalNumber, int remaining, IntPtr lastCompleted);
  public delegate void SwigDelegateIWatermarkValidationListener_1(int state);
}

}
