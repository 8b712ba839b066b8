/*
 * Holds two separate transforms. AddNoise puts random filler characters after each real character,
 * following a fixed count pattern, and RemoveNoise replays that pattern to pick the real
 * characters back out. Only the counts have to match, not the filler itself. Encrypt and Decrypt
 * run AES over UTF-8 text, take the key and IV from one 32-character string, and carry the
 * ciphertext as Base64.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

namespace Sollevik
{
	public static class Cryptographer
  {
    /// <summary>
    /// Seeded from the clock; the filler need not be reproducible, because RemoveNoise never reads
    /// it.
    /// </summary>
    private static System.Random random = new System.Random((int)DateTime.Now.Ticks);
    private static char[] characters = "$%#@!*abcdefghijklmnopqrstuvwxyz1234567890?;:ABCDEFGHIJKLMNOPQRSTUVWXYZ^&".ToCharArray();

    public static string AddNoise(string data)
    {
      var result = new StringBuilder();
      int v = -1;
      for (int i = 0; i < data.Length; i++) {
        result.Append(data[i]);

        // This sets the filler count after character i. While v is below 7, the count rises by 2
        // on even i and falls by 1 on odd i; from 7 upward the two cases swap. For i = 0, 1, 2, 3
        // the counts are 1, 0, 2, 1.
        var a = i%2 == 0;
        var b = v < 7;
        if(a && b || !a && !b) {
          v = v + 2;
        } else {
          v--;
        }

        for (var j = 0; j < v; j++)
        {
          int n = random.Next(characters.Length);
          result.Append(characters[n]);
        }
      }
      return result.ToString();
    }

    public static string RemoveNoise(string data)
    {
      var result = new StringBuilder();
      var c = 0;
      var v = -1;
      for(int i = 0; i < data.Length; ) {
        result.Append(data[i]);

        // Uses the same count rule as AddNoise, keyed on the real-character index c, and then i
        // skips v filler characters. AddNoise("abc") gives a, one filler, b, c, two fillers;
        // reading positions 0, 2 and 3 recovers "abc".
        var a = c%2 == 0;
        var b = v < 7;
        if(a && b || !a && !b) {
          v += 2;
        } else {
          v--;
        }
        c++;
        i += (v + 1);
      }
      return result.ToString();
    }

    public static string Encrypt(string keyIv, string dataToEncrypt)
    {
      if (keyIv.Length != 32)
      {
        Debug.LogError("Key & Iv should be 32 bytes long. Got " + keyIv.Length);
        return null;
      }

      var key = keyIv.Substring(0, 16);
      var iv = keyIv.Substring(16, 16);
      
      var keyBytes = System.Text.Encoding.UTF8.GetBytes(key);
      var ivBytes = System.Text.Encoding.UTF8.GetBytes(iv);
      var byteDataToEncrypt = System.Text.Encoding.UTF8.GetBytes(dataToEncrypt);

      using (var csp = new AesCryptoServiceProvider())
      {
        using (var ms = new MemoryStream())
        {
          using (var encryptor = csp.CreateEncryptor(keyBytes, ivBytes))
          {
            using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
            {
              cs.Write(byteDataToEncrypt, 0, byteDataToEncrypt.Length);
              // FlushFinalBlock writes the last padded block before ms is read; without it the
              // Base64 output would lack that block.
              cs.FlushFinalBlock();

              var cipherBytes = ms.ToArray();
              return Convert.ToBase64String(cipherBytes);
            }
          }
        }
      }
    }

    public static string Decrypt(string keyIv, string dataToDecrypt)
    {
      if (keyIv.Length != 32)
      {
        Debug.LogError("Key & Iv should be 32 bytes long");
        return null;
      }

      var key = keyIv.Substring(0, 16);
      var iv = keyIv.Substring(16, 16);

      var keyBytes = System.Text.Encoding.UTF8.GetBytes(key);
      var ivBytes = System.Text.Encoding.UTF8.GetBytes(iv);
      // The input must be Base64 text that Encrypt produced with the same keyIv;
      // Convert.FromBase64String throws FormatException on anything that is not Base64.
      var cypherTextBytes = Convert.FromBase64String(dataToDecrypt);

      using (var csp = new AesCryptoServiceProvider())
      {
        using (var ms = new MemoryStream())
        {
          using (var decryptor = csp.CreateDecryptor(keyBytes, ivBytes))
          {
            using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
            {
              cs.Write(cypherTextBytes, 0, cypherTextBytes.Length);
              cs.FlushFinalBlock();
              
              byte[] buff = ms.ToArray();
              return System.Text.Encoding.UTF8.GetString(buff);
            }
          }
        }
      }
    }
  }
}
