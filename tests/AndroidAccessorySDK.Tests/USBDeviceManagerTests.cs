using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidAccessorySDK;
using Xunit;

namespace AndroidAccessorySDK.Tests
{
    /// <summary>
    /// Runs 004's classes against the stand-in library (stubs/AndroidAccessorySDK), whose USB bus is
    /// usb-devices.txt beside it in the test output.
    /// </summary>
    public class USBDeviceManagerTests : IDisposable
    {
        private static readonly string DevicesFile = Path.Combine(AppContext.BaseDirectory, "usb-devices.txt");

        private readonly USBDeviceManager _manager = new USBDeviceManager();

        public USBDeviceManagerTests()
        {
            File.WriteAllLines(DevicesFile, new[]
            {
                "# vendor product serial accessory-protocol",
                "0x0E8D 0x2008 BW600A1 2",
                "0x0E8D 0x2008 BW600B2 0",
                "0x0E8D 0x2009 BW600C3 2",
                "0x1234 0x2008 OTHER01 2",
            });
        }

        public void Dispose()
        {
            _manager.Dispose();
            File.Delete(DevicesFile);
        }

        // The items are read after the list is disposed, as AccessoryWorker does.
        private List<USBDevice> List(Action<USBDeviceList> fill)
        {
            using var list = new USBDeviceList();
            fill(list);
            return new List<USBDevice>(list);
        }

        [Fact]
        public void ListDevices_ListsOnlyDevicesWithBothIds()
        {
            var devices = List(list => _manager.ListDevices(0x0E8D, 0x2008, list));

            Assert.Equal(new[] { "BW600A1", "BW600B2" }, devices.Select(d => d.SerialNumber()));
            Assert.Equal(new[] { true, false }, devices.Select(d => d.SupportsAccessoryMode()));
            Assert.Empty(List(_manager.ListAccessories));
        }

        [Theory]
        [InlineData("BW600A1", true)]
        [InlineData("BW600B2", false)]
        public void EnableAccessoryMode_MovesOnlyADeviceThatSupportsIt(string serial, bool switched)
        {
            var device = List(list => _manager.ListDevices(0x0E8D, 0x2008, list)).Single(d => d.SerialNumber() == serial);
            using var identifiers = new AccessoryIdentifiers("BelteVia", "JALBERIO Dock Controller", "JALBERIO Dock Controller Windows Service", "1.0",
                "http://www.beltevia.example", "12345678");

            Assert.Equal(switched, _manager.EnableAccessoryMode(device, identifiers));

            var accessories = List(_manager.ListAccessories);
            Assert.Equal(switched, accessories.Any(a => a.SerialNumber() == serial && a.Manufacturer() == "BelteVia" && a.Model() == "JALBERIO Dock Controller"));
            Assert.Equal(!switched, List(list => _manager.ListDevices(0x0E8D, 0x2008, list)).Any(d => d.SerialNumber() == serial));
        }
    }
}
