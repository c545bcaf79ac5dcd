using System.Net;
using System.Net.Sockets;

namespace Dashboard.Helpers
{
    public static class StringExtensions
    {
        /// <summary>
        /// Puts an IPv6 host in brackets, keeping any instance part: "fe80::1\SQLEXPRESS" gives
        /// "[fe80::1]\SQLEXPRESS". Host names, IPv4 and bracketed names are returned unchanged.
        /// </summary>
        public static string WrapNameInBracketsIfIPV6(this string name)
        {
            int slash = name.IndexOf('\\');
            string host = slash >= 0 ? name.Substring(0, slash) : name;
            IPAddress address;
            if (IPAddress.TryParse(host, out address) && address.AddressFamily == AddressFamily.InterNetworkV6 && !host.StartsWith("["))
                return "[" + host + "]" + name.Substring(host.Length);
            return name;
        }
    }
}
