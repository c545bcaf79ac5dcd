// Stand-in for SharpAdbClient's IAdbSocket and AdbSocket: one TCP conversation with the adb server. A request
// is its length in four hex digits and its text; the server answers OKAY, or FAIL and a hex-length message.
using SharpAdbClient.Exceptions;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SharpAdbClient
{
    public interface IAdbSocket : IDisposable
    {
        void SendAdbRequest(string request);
        string ReadString();
        void SetDevice(DeviceData device);
        void Send(byte[] data);
        byte[] Read(int count);
        Stream GetShellStream();
    }

    public class AdbSocket : IAdbSocket
    {
        private readonly TcpClient _tcpClient;
        private readonly Stream _stream;

        public AdbSocket(EndPoint endPoint)
        {
            _tcpClient = new TcpClient();
            _tcpClient.Connect((IPEndPoint)endPoint);
            _stream = _tcpClient.GetStream();
        }

        // Sends the request and throws AdbException if the server answers FAIL
        public void SendAdbRequest(string request)
        {
            byte[] payload = Encoding.UTF8.GetBytes(request);
            Send(Encoding.ASCII.GetBytes(payload.Length.ToString("X4")));
            Send(payload);
            string status = Encoding.ASCII.GetString(Read(4));
            if (status == "FAIL")
            {
                throw new AdbException(ReadString());
            }
            if (status != "OKAY")
            {
                throw new AdbException("Unexpected answer from the adb server: " + status);
            }
        }

        public string ReadString()
        {
            int length = Convert.ToInt32(Encoding.ASCII.GetString(Read(4)), 16);
            return Encoding.UTF8.GetString(Read(length));
        }

        // Routes the rest of this conversation to the device
        public void SetDevice(DeviceData device)
        {
            SendAdbRequest("host:transport:" + device.Serial);
        }

        public void Send(byte[] data)
        {
            _stream.Write(data, 0, data.Length);
        }

        public byte[] Read(int count)
        {
            byte[] data = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(data, read, count - read);
                if (n == 0)
                {
                    throw new AdbException("The adb server closed the connection");
                }
                read += n;
            }
            return data;
        }

        // A shell service writes its output on the connection and closes it when the command ends
        public Stream GetShellStream()
        {
            return _stream;
        }

        public void Dispose()
        {
            _tcpClient.Dispose();
        }
    }
}
