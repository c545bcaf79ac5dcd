// Stand-in for SharpAdbClient's ISyncService, SyncService, FileStatistics and UnixFileMode: the adb sync
// service ("sync:" on a device). Each request is a four-letter id, a little-endian length and a path; files
// travel in DATA chunks of at most 64 KiB ended by DONE.
using SharpAdbClient.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace SharpAdbClient
{
    public enum UnixFileMode
    {
        Directory = 0x4000
    }

    public class FileStatistics
    {
        public string Path { get; set; }
        public UnixFileMode FileMode { get; set; }
    }

    public interface ISyncService : IDisposable
    {
        FileStatistics Stat(string remotePath);
        List<FileStatistics> GetDirectoryListing(string remotePath);
        void Pull(string remoteFilePath, Stream stream, IProgress<int> progress, CancellationToken cancellationToken);
        void Push(Stream stream, string remotePath, int permissions, DateTimeOffset timestamp, IProgress<int> progress, CancellationToken cancellationToken);
    }

    // No progress is reported: the callers pass none
    public class SyncService : ISyncService
    {
        private const int MaxChunk = 64 * 1024;
        private readonly IAdbSocket _socket;

        public SyncService(IAdbSocket socket, DeviceData device)
        {
            _socket = socket;
            _socket.SetDevice(device);
            _socket.SendAdbRequest("sync:");
        }

        // A path that does not exist has mode 0
        public FileStatistics Stat(string remotePath)
        {
            SendRequest("STAT", Encoding.UTF8.GetBytes(remotePath));
            byte[] reply = ReadReply("STAT", 12);
            // Of the mode, size and time in the reply, only the mode is kept; SharpAdbClient's
            // FileStatistics also carries the size and the modification time.
            return new FileStatistics { Path = remotePath, FileMode = (UnixFileMode)BitConverter.ToInt32(reply, 0) };
        }

        public List<FileStatistics> GetDirectoryListing(string remotePath)
        {
            List<FileStatistics> entries = new List<FileStatistics>();
            SendRequest("LIST", Encoding.UTF8.GetBytes(remotePath));
            while (true)
            {
                // id, mode, size, time, name length
                byte[] entry = _socket.Read(20);
                string id = Encoding.ASCII.GetString(entry, 0, 4);
                if (id == "DONE")
                {
                    return entries;
                }
                if (id != "DENT")
                {
                    throw new AdbException("Unexpected sync answer: " + id);
                }
                string name = Encoding.UTF8.GetString(_socket.Read(BitConverter.ToInt32(entry, 16)));
                // Each entry keeps only its name and mode; the size and time at offsets 8 and 12
                // are dropped, whereas SharpAdbClient fills them in.
                entries.Add(new FileStatistics { Path = name, FileMode = (UnixFileMode)BitConverter.ToInt32(entry, 4) });
            }
        }

        public void Pull(string remoteFilePath, Stream stream, IProgress<int> progress, CancellationToken cancellationToken)
        {
            SendRequest("RECV", Encoding.UTF8.GetBytes(remoteFilePath));
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();
                byte[] header = _socket.Read(8);
                string id = Encoding.ASCII.GetString(header, 0, 4);
                int length = BitConverter.ToInt32(header, 4);
                if (id == "DONE")
                {
                    return;
                }
                if (id == "FAIL")
                {
                    throw new AdbException(Encoding.UTF8.GetString(_socket.Read(length)));
                }
                if (id != "DATA")
                {
                    throw new AdbException("Unexpected sync answer: " + id);
                }
                stream.Write(_socket.Read(length), 0, length);
            }
        }

        // The request names the path and the mode, "<path>,<mode>"; DONE carries the modification time
        public void Push(Stream stream, string remotePath, int permissions, DateTimeOffset timestamp, IProgress<int> progress, CancellationToken cancellationToken)
        {
            SendRequest("SEND", Encoding.UTF8.GetBytes(remotePath + "," + permissions));
            byte[] buffer = new byte[MaxChunk];
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                cancellationToken.ThrowIfCancellationRequested();
                SendRequest("DATA", buffer.AsSpan(0, read).ToArray());
            }
            _socket.Send(Encoding.ASCII.GetBytes("DONE"));
            _socket.Send(BitConverter.GetBytes((int)timestamp.ToUnixTimeSeconds()));
            ReadReply("OKAY", 4);
        }

        public void Dispose()
        {
            try
            {
                SendRequest("QUIT", Array.Empty<byte>());
            }
            catch (IOException)
            {
                // The connection has already gone
            }
            _socket.Dispose();
        }

        private void SendRequest(string id, byte[] data)
        {
            _socket.Send(Encoding.ASCII.GetBytes(id));
            _socket.Send(BitConverter.GetBytes(data.Length));
            _socket.Send(data);
        }

        // Reads the expected answer's id and its fields; a FAIL answer carries a message
        private byte[] ReadReply(string expected, int fieldsLength)
        {
            string id = Encoding.ASCII.GetString(_socket.Read(4));
            if (id == "FAIL")
            {
                throw new AdbException(Encoding.UTF8.GetString(_socket.Read(BitConverter.ToInt32(_socket.Read(4), 0))));
            }
            if (id != expected)
            {
                throw new AdbException("Unexpected sync answer: " + id);
            }
            return _socket.Read(fieldsLength);
        }
    }
}
