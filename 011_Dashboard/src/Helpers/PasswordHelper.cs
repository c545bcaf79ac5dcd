/*
 * Checks administrator passwords and usernames against fixed rules, and produces random strings,
 * salts and hashes. validPassword applies a length rule plus a character-class count, and picks
 * its error text from resources according to IsoHelper.GetIsoType. validAdministratorUsername
 * rejects reserved names. GetRandomSalt and GetHash are separate steps: the salt string a caller
 * passes to GetHash is prepended to the password before hashing.
 */
using Dashboard.Properties;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Message = Dashboard.Properties.Resources;

namespace Dashboard.Helpers
{
    public class PasswordHelper
    {
        /// <summary>
        /// Each pattern is a lookahead that succeeds if its class appears anywhere. \W matches any
        /// non-word character, including spaces, but not the underscore.
        /// </summary>
        private static string regXspecial = "(?=.*[\\W])";
        private static string regXuppercase = "(?=.*[A-Z])";
        private static string regXlowercase = "(?=.*[a-z])";
        private static string regXnumber = "(?=.*[0-9])";

        public static bool validPassword(string pwd, out string errorMessage)
        {
            int strength = 0; // out of 4
            errorMessage = String.Empty;
            // Length is checked first; a null password throws here.
            if (pwd.Length < 8)
            {
                errorMessage = (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.BodyWornCamera) ? Message.PasswordStrengthError : Message.PasswordValidationrule;
                return false;
            }

            // Passwords of 20 or more characters pass without any class check.
            if (pwd.Length > 19) return true; // more than enough length

            Regex check = new Regex(regXspecial);
            if (check.Match(pwd).Success) strength++;

            check = new Regex(regXnumber);
            if (check.Match(pwd).Success) strength++;

            check = new Regex(regXuppercase);
            if (check.Match(pwd).Success) strength++;

            check = new Regex(regXlowercase);
            if (check.Match(pwd).Success) strength++;

            // At least three of the four classes are required: "password12" has two and fails,
            // while "Password12" has three and passes.
            if (strength < 3)
            {
                errorMessage = (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.BodyWornCamera) ? Message.PasswordStrengthError : Message.PasswordValidationrule;
                return false;
            }
            else
            {
                return true;
            }
        }
        public static bool validAdministratorUsername(string username, out string errorMessage)
        {
            //Admin, Administrator, UserName
            string[]
                invalidAdminstrationUsernames = new string[]
                {
                    "admin",
                    "administrator",
                    "username"
                };
            errorMessage = String.Empty;

            // The test asks whether a reserved name contains the lower-cased input. "Admin" and
            // the fragment "adm" are rejected, "admin2" is accepted, and an empty name is rejected
            // because every string contains it.
            if (invalidAdminstrationUsernames.Any(s => s.Contains(username.ToLower())))
            {
                errorMessage = Message.AdministrationUsernameError;
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// GenerateRandomString
        /// </summary>
        public static string GenerateRandomString(int length)
        {
            // Builds 50 characters, removes all but ASCII letters and digits, then cuts to the
            // requested length. That length must not exceed the number of characters left after
            // removal, or Substring throws.
            return System.Text.RegularExpressions.Regex.Replace(System.Web.Security.Membership.GeneratePassword(50, 0),
                    "[^a-zA-Z0-9]",
                    m => "")
            .Substring(0, length);
        }

        public static string GetHash(string password, string salt, Global.HashAlgorithm algorithm)
        {
            // The salt goes first, so checking a password needs the same salt string that produced
            // the stored hash.
            string combinedString = salt + password;

            HashAlgorithm hasher;
            // ASCII encoding maps every non-ASCII character to the same '?' byte before hashing.
            byte[] secretKeyBytes = System.Text.Encoding.ASCII.GetBytes(combinedString);
            switch (algorithm)
            {
                case Global.HashAlgorithm.SHA256:
                    hasher = new SHA256Managed();
                    break;
                case Global.HashAlgorithm.SHA512:
                    hasher = new SHA512Managed();
                    break;
                // Any algorithm value other than the two SHA cases falls back to MD5.
                default:  //MD5
                    hasher = new MD5CryptoServiceProvider();
                    break;
            }
            byte[] hash = hasher.ComputeHash(secretKeyBytes);
            // The result is the digest in Base64: 44 characters for SHA256, 88 for SHA512 and 24
            // for MD5.
            return Convert.ToBase64String(hash);
        }


        /// <summary>
        /// GetRandomSalt
        /// </summary>
        public static string GetRandomSalt(int length)
        {

            var rng = new RNGCryptoServiceProvider();
            byte[] randomNumber = new byte[length];
            rng.GetBytes(randomNumber);
            // length is a byte count, so the Base64 string is longer; 16 bytes give 24 characters.
            return Convert.ToBase64String(randomNumber);

        }
    }
}
