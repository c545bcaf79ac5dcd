/*
 * Stores a named global setting whose value exists only as ciphertext in EncValue; the Value
 * property encrypts through AES on write and decrypts on read.
 */
using BodyWornCamera.DAL.Helpers;

namespace BodyWornCamera.DAL
{
    public class GlobalSetting
    {

        public int Id { get; set; }      

        public string Name { get; set; }
        internal string? EncValue { get; set; }
        public string Value
        {
            // A decryption failure is swallowed, so a reader gets an empty string, the same as for
            // an unset value.
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(EncValue))
                    {
                        return "";
                    }
                    return AES.Decrypt(EncValue, "");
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
                    EncValue = "";
                }
                EncValue = AES.Encrypt(value, "");
            }
        }
    }
}
