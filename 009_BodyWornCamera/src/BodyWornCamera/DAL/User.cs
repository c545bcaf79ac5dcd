/*
 * Represents an account, either an administrator or a camera wearer, with login, encrypted
 * password, contact details, photo bytes and linked cameras and videos. Password is the only way
 * to reach EncPassword: it encrypts through AES on set and decrypts on get.
 */
using BodyWornCamera.DAL.Helpers;
using System;
using System.Collections.Generic;

namespace BodyWornCamera.DAL
{
    public class User
    {
        /// <summary>
        /// Admin and KioskAdmin equal Administrator, and User and Wearer equal CameraWearer, so
        /// testing Type against any alias of a role matches.
        /// </summary>
        public enum UserType { Administrator, CameraWearer, Admin = Administrator, KioskAdmin = Administrator, User = CameraWearer, Wearer = CameraWearer }
        public int Id { get; set; }
        internal string EncPassword { get; set; }
        public string Username { get; set; }
        public string Password
        {
            // A failed decrypt returns an empty string, the same as an unset password.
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

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public byte[] Photo { get; set; }

        public UserType Type { get; set; }
        public List<Camera> Cameras { get; set; } = new();
        public List<Video> Videos { get; set; } = new();
    }
}
