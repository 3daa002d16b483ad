/*
 * Encrypts a string with AES under a fresh random 16-character key and embeds that key in the
 * Base64 result, so Decrypt needs only the output text. The key goes in at the Base64 length
 * modulo 16, and because inserting 16 characters leaves that remainder unchanged, Decrypt
 * recomputes the same position from the longer string.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Security 
{
    private const string KeySeed = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

    public Security()
    {
      
    }
    public static string Encrypt(string input) {
        string randomKey = RandomKey();
        var aes = new AesManaged();
        var keydata = Encoding.UTF8.GetBytes(randomKey);
        var encryptor = aes.CreateEncryptor(keydata, keydata);
        var rawdata = Encoding.UTF8.GetBytes(input);
        var encrypted = encryptor.TransformFinalBlock(rawdata, 0, rawdata.Length);
        var builder = new StringBuilder(Convert.ToBase64String(encrypted));
        // For example, a 16-byte ciphertext gives 24 Base64 characters, so the key goes in at
        // index 8; the result then has 40 characters, and 40 % 16 is also 8.
        var randomKeyMark = builder.Length % 16;
        builder.Insert(randomKeyMark, randomKey);
        return builder.ToString();
    }
    public static string Decrypt(string input) {
        var builder = new StringBuilder(input);
        var key = builder.ToString().Substring(builder.Length%16,16);
        builder.Remove(builder.Length%16,16);
        input = builder.ToString();
        var aes = new AesManaged();
        var keydata = Encoding.UTF8.GetBytes(key);
        var decryptor = aes.CreateDecryptor(keydata, keydata);
        var rawdata = Convert.FromBase64String(input);
        var source = decryptor.TransformFinalBlock(rawdata, 0, rawdata.Length);
        return Encoding.UTF8.GetString(source, 0, source.Length);
    }

    private static string RandomKey() {
        var keyBuilder = new StringBuilder(16);
        var randomBytes = new byte[16];
        using (var rng = RandomNumberGenerator.Create()) {
            rng.GetBytes(randomBytes);
        }
        for (var i = 0; i < 16; i++) {
            // Since 256 is a multiple of the 64 seed characters, each character is equally likely,
            // and every seed character is one UTF-8 byte, which gives the 16-byte key AES needs.
            keyBuilder.Append(KeySeed[randomBytes[i] % KeySeed.Length]);
        }
        return keyBuilder.ToString();
    }
}
