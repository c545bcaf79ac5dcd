/*
 * Records one device error: its code, a message and when it happened.
 */
using System;
using WebService.Contracts.Enums;

namespace WebService.Contracts.Models
{
    public class DeviceError
    {
        public DeviceErrorCode Code { get; set; }

        public string Message { get; set; }

        public DateTime Date { get; set; }
    }
}
