/*
 * Stores typed values in PlayerPrefs as strings and stores whole JSON documents as files under
 * persistentDataPath/data. The Encrypt and Decrypt helpers return their input unchanged, so both
 * PlayerPrefs values and files hold plain text. Each Load falls back to its default, or to null
 * for files, when the entry is missing or empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MiniJSON;

using UnityEngine;

public static class SharePrefs
{
    private const string PASS = "<ENCRYPTION_PASSWORD>";

    private const string DIRECTORY_NAME = "data";

    private const bool IS_FILLE_ENCRYPTION = false;

    private static  string EncryptKey(string sourceString)
    {
        return sourceString;
    }

    private static  string EncryptValue(string value)
    {
        return EncryptKey(value);
    }

    private static  string DecryptValue(string value)
    {
        return value;
    }

    /// <summary>
    /// 算法处理key/vi
    /// </summary>
    private static  void GenerateKeyFromPassword(int keySize, out byte[] key, int blockSize, out byte[] iv)
    {
        byte[] bytes = Encoding.UTF8.GetBytes("salt总是8个字节以上");

        Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(PASS, bytes);
        rfc2898DeriveBytes.IterationCount = 1000;
        // Sizes are given in bits, so a keySize of 256 and a blockSize of 128 give a 32-byte key
        // and a 16-byte IV. Both are taken in that order from one PBKDF2 stream of 1000
        // iterations.
        key = rfc2898DeriveBytes.GetBytes(keySize / 8);
        iv = rfc2898DeriveBytes.GetBytes(blockSize / 8);
    }

    private static  string LoadAndDecryptValue(string key)
    {
        // A missing key and a stored empty string both come back as empty, and each Load overload
        // treats that as a signal to use its default.
        string text = PlayerPrefs.GetString(EncryptKey(key), string.Empty);
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        return DecryptValue(text);
    }

    public static  void Save(string key, int value)
    {
        PlayerPrefs.SetString(EncryptKey(key), EncryptValue(value.ToString()));
    }

    public static  void Save(string key, float value)
    {
        PlayerPrefs.SetString(EncryptKey(key), EncryptValue(value.ToString()));
    }

    public static  void Save(string key, string value)
    {
        PlayerPrefs.SetString(EncryptKey(key), EncryptValue(value));
    }

    /// <summary>
    /// Bools are stored differently from the other overloads. true writes the key itself as the
    /// value, false writes an empty string, and the key skips EncryptKey. Reading back with
    /// Load(key, string) therefore gives the key for true and the default for false.
    /// </summary>
    public static  void Save(string key, bool value)
    {
        if (value)
        {
            PlayerPrefs.SetString(key, key);
        }
        else
        {
            PlayerPrefs.SetString(key, string.Empty);
        }
    }

    public static  int Load(string key, int defaultValue)
    {
        string text = LoadAndDecryptValue(key);
        if (string.IsNullOrEmpty(text))
        {
            return defaultValue;
        }
        // A stored value that is not a valid integer makes int.Parse throw instead of returning
        // the default.
        return int.Parse(text);
    }

    public static  float Load(string key, float defaultValue)
    {
        string text = LoadAndDecryptValue(key);
        if (string.IsNullOrEmpty(text))
        {
            return defaultValue;
        }
        return float.Parse(text);
    }

    public static  string Load(string key, string defaultValue)
    {
        string text = LoadAndDecryptValue(key);
        if (string.IsNullOrEmpty(text))
        {
            return defaultValue;
        }
        return text;
    }

    /// <summary>
    /// Creates the data folder as a side effect, even when it is called only to check whether a
    /// file exists before loading.
    /// </summary>
    private static  string GetFilePath(string fileName)
    {
        string text = Application.persistentDataPath + "/data/" + fileName;
        string text2 = Application.persistentDataPath + "/data";
        if (!Directory.Exists(text2))
        {
            Directory.CreateDirectory(text2);
        }
        return text;
    }

    public static void Save(Dictionary<string, object> dic, string fileName)
    {
        string text = Json.Serialize(dic);
        Debug.Log("serialized text = " + text);
        // The JSON passes through EncryptKey here and again in SaveJson, and both calls currently
        // return it unchanged.
        text = EncryptKey(text);
        SaveJson(text, fileName);
    }
    public static void SaveJson(string jsonStr, string fileName)
    {
        jsonStr = EncryptKey(jsonStr);
        string text = SharePrefs.GetFilePath(fileName);
        FileInfo fileInfo = new FileInfo(text);
        // CreateText overwrites any existing file, and WriteLine adds a line break after the JSON.
        StreamWriter streamWriter = fileInfo.CreateText();
        streamWriter.WriteLine(jsonStr);
        streamWriter.Close();
        streamWriter.Dispose();
        Debug.Log("saveFilePath = " + text);
    }
    /// <summary>
    /// Returns null when the file is absent, and also when its content is not a JSON object,
    /// because the as cast then fails.
    /// </summary>
    public static Dictionary<string, object> Load(string fileName)
    {
        string filePath = SharePrefs.GetFilePath(fileName);
        if (!File.Exists(filePath))
        {
            return null;
        }
        string input = File.ReadAllText(filePath);
        input = SharePrefs.DecryptValue(input);
        Dictionary<string, object> result = Json.Deserialize(input) as Dictionary<string, object>;
        return result;
    }
    /// <summary>
    /// Returns the raw file text, or null when the file does not exist. RoleInfo's ParseJson treats
    /// null the same as empty.
    /// </summary>
    public static string Load2(string fileName)
    {
        string filePath = GetFilePath(fileName);
        if (!File.Exists(filePath))
        {
            return null;
        }
        string input = File.ReadAllText(filePath);
        input = DecryptValue(input);
        return input;
    }
}
