/*
 * Wraps a native accessory-identifier object held through a handle. The public constructor builds
 * it from six strings, and each getter reads one field back through a P/Invoke call. Disposal or
 * finalization deletes the native object at most once, and only when this wrapper owns it.
 */
namespace AndroidAccessorySDK {
  using System;
  using System.Runtime.InteropServices;

  public class AccessoryIdentifiers : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal AccessoryIdentifiers(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(AccessoryIdentifiers obj) {
      // A null wrapper maps to a zero handle, so native calls receive a null pointer instead of a
      // .NET null reference.
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~AccessoryIdentifiers() {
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
            // The ownership flag is cleared before the delete call, so a repeated Dispose cannot
            // delete the same native object twice.
            swigCMemOwn = false;
            AndroidAccessorySDKPINVOKE.delete_AccessoryIdentifiers(swigCPtr);
          }
          // Resetting to zero makes later Dispose calls skip all cleanup.
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Passing true marks the new native object as owned, so Dispose will delete it.
    /// </summary>
    public AccessoryIdentifiers(string manufacturer, string model, string description, string version, string uri, string serialNumber) : this(AndroidAccessorySDKPINVOKE.new_AccessoryIdentifiers(manufacturer, model, description, version, uri, serialNumber), true) {
      // A native-side error is recorded as pending and rethrown here, after construction returns.
      if (AndroidAccessorySDKPINVOKE.SWIGPendingException.Pending) throw AndroidAccessorySDKPINVOKE.SWIGPendingException.Retrieve();
    }

    public string Manufacturer() {
      string ret = AndroidAccessorySDKPINVOKE.AccessoryIdentifiers_Manufacturer(swigCPtr);
      return ret;
    }

    public string Model() {
      string ret = AndroidAccessorySDKPINVOKE.AccessoryIdentifiers_Model(swigCPtr);
      return ret;
    }

    public string Description() {
      string ret = AndroidAccessorySDKPINVOKE.AccessoryIdentifiers_Description(swigCPtr);
      return ret;
    }

    public string Version() {
      string ret = AndroidAccessorySDKPINVOKE.AccessoryIdentifiers_Version(swigCPtr);
      return ret;
    }

    public string URI() {
      string ret = AndroidAccessorySDKPINVOKE.AccessoryIdentifiers_URI(swigCPtr);
      return ret;
    }

    public string SerialNumber() {
      string ret = AndroidAccessorySDKPINVOKE.AccessoryIdentifiers_SerialNumber(swigCPtr);
      return ret;
    }

  }

}
