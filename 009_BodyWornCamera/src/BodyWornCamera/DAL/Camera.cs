using BodyWornCamera.DAL.Helpers;
using System;
using System.Collections.Generic;
using static BodyWornCamera.DAL.Camera;

namespace BodyWornCamera.DAL
{
    /// <summary>
    /// Camera states are numbered from Unknown = 0 in the order listed, so inserting a name before
    /// Streaming shifts every stored state after it.
    /// </summary>
    public class Camera
    {
        public enum CameraState { Unknown, Ready, VideoAvailable, TransferringVideo, Charging, CheckedOut, SyncError, Missing, ReadyToCheckout, Unassigned, Assigned, PendingDocked, Docked, Undocked, Busy, Streaming,
            // the web names: Offload is the transfer; a docked, unassigned camera is the available (Active) one; a camera given to a wearer in the dock (ActiveAndBusy) waits for the dock controller to get its wearer (PendingDocked)
            Offload = TransferringVideo, Active = Docked, ActiveAndBusy = PendingDocked }
        public int Id { get; set; }
        public string? CameraID { get; set; }
        public string Name { get; set; }
        public int BatteryLevel { get; set; }
        public CameraState State { get; set; }
        public DateTime StateTimeUTC { get; set; }
        public int RemainingTimeOnState { get; set; }
        public string Model { get; set; }

        internal string EncPassword { get; set; }
        /// <summary>
        /// Only the encrypted form is kept. An empty store and a value that fails to decrypt both
        /// read back as an empty string, never an exception.
        /// </summary>
        public string Password
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(EncPassword))
                    {
                        return "";
                    }
                    return AES.Decrypt(EncPassword, "");
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    EncPassword = "";
                }
                EncPassword = AES.Encrypt(value, "");
            }
        }
        public int TotalSpaceMB { get; set; }
        /// <summary>
        /// A camera and its User point at each other through User.Cameras.
        /// </summary>
        public User? User { get; set; }
        public Setting? Setting { get; set; }
        public List<Video> Videos { get; set; } = new();
    }
}
