/*
 * Encrypts and decrypts UTF-8 text with a BouncyCastle cipher named by an algorithm string, and
 * falls back to a built-in key and algorithm when none are passed. EncryptText puts a fresh random
 * IV, one cipher block long, in front of the ciphertext and Base64-encodes the whole. DecryptText
 * reverses that layout, so both calls must use the same key and algorithm.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SharedUtils.Helpers;

public static class EncryptionUtils
{
    public static string EncryptText(string plainText, byte[] key = null, string algorithm = null)
    {
        key ??= DefaultZenbeVoKey;
        algorithm ??= Encoding.UTF8.GetString(DefaultAlgorithm);

        var bytes = Encoding.UTF8.GetBytes(plainText);

        var cipher = CipherUtilities.GetCipher(algorithm);

        var IV = new byte[cipher.GetBlockSize()];
        new RNGCryptoServiceProvider().GetBytes(IV);

        // The key parameter type is taken from the algorithm text before the first '/', so the
        // algorithm string must contain a slash or Substring throws.
        cipher.Init(true, new ParametersWithIV(ParameterUtilities.CreateKeyParameter(algorithm.Substring(0, algorithm.IndexOf('/')), key), IV));
        var cipheredBytes = cipher.DoFinal(bytes);

        // result = initial vector + ciphered data
        var result = new byte[cipheredBytes.Length + IV.Length];
        Array.Copy(IV, result, IV.Length);
        Array.Copy(cipheredBytes, 0, result, IV.Length, cipheredBytes.Length);

        return Convert.ToBase64String(result);
    }

    public static string DecryptText(string base64, byte[] key = null, string algorithm = null)
    {
        key ??= DefaultZenbeVoKey;
        algorithm ??= Encoding.UTF8.GetString(DefaultAlgorithm);

        var input = Convert.FromBase64String(base64);

        var cipher = CipherUtilities.GetCipher(algorithm);

        var blockSize = cipher.GetBlockSize();

        // The first block-size bytes are the IV written by EncryptText, and everything from offset
        // blockSize onward is the ciphertext passed to DoFinal.
        var IV = input.Take(blockSize).ToArray();

        cipher.Init(false, new ParametersWithIV(ParameterUtilities.CreateKeyParameter(algorithm.Substring(0, algorithm.IndexOf('/')), key), IV));
        var plainBytes = cipher.DoFinal(input, blockSize, input.Length - blockSize);

        return Encoding.UTF8.GetString(plainBytes);
    }

    private static readonly byte[] DefaultZenbeVoKey = Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_KEY_0000000");

    public static readonly byte[] DefaultSettingsKey = Encoding.UTF8.GetBytes("REPLACE_WITH_SETTINGS_KEY_000000");

    private static readonly byte[] DefaultAlgorithm =
    {
        65, 69, 83, 47, 67, 84, 82, 47, 78, 111, 80, 97, 100, 100, 105, 110, 103
    };
}
