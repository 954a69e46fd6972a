/*
 * Static helpers for local storage: a platform-dependent base folder, a server URL prefix, DES
 * encryption and decryption of text files, MD5 hex digests and plain text writing. EncryptAndSave
 * and DecryptAndRead build their transforms from the same literal key and saveKey bytes, so a file
 * can only be read back by the matching method while those values stay unchanged.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    private readonly static string saveKey;

    public static string basePath
    {
        get
        {
            string path;
            // Mobile players use the writable persistent data folder; every other platform uses a
            // subfolder of the data path.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                path = Application.persistentDataPath;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                path = Application.persistentDataPath;
            }
            else
            {
                path = string.Concat(Application.dataPath, "/localStaticData");
            }
            return path;
        }
    }

    static SaveManager()
    {
        SaveManager.saveKey = "1234567890";
    }

    public SaveManager()
    {
    }

    public static string baseUrl
    {
        get
        {
            return HTTPClientManager.serverUrl + "def/";
        }
    }

    public static string DecryptAndRead(string filename)
    {
        string key = SaveManager.saveKey;
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        // The first byte array is the DES key and saveKey's bytes are the initialization vector,
        // matching EncryptAndSave.
        ICryptoTransform decryptor = des.CreateDecryptor(Encoding.UTF8.GetBytes("64bitPas"), Encoding.UTF8.GetBytes(key));
        // FileMode.Open throws if the file does not exist.
        using (FileStream fileStream = File.Open(filename, FileMode.Open))
        {
            using (CryptoStream cryptoStream = new CryptoStream(fileStream, decryptor, CryptoStreamMode.Read))
            {
                StreamReader streamReader = new StreamReader(cryptoStream);
                string content = streamReader.ReadToEnd();
                streamReader.Close();
                return content;
            }
        }
    }

    public static void EncryptAndSave(string filename, string content)
    {
        string key = SaveManager.saveKey;
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        ICryptoTransform encryptor = des.CreateEncryptor(Encoding.UTF8.GetBytes("64bitPas"), Encoding.UTF8.GetBytes(key));
        // FileMode.Create replaces any existing file.
        using (FileStream fileStream = File.Open(filename, FileMode.Create))
        {
            using (CryptoStream cryptoStream = new CryptoStream(fileStream, encryptor, CryptoStreamMode.Write))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(content);
                cryptoStream.Write(bytes, 0, bytes.Length);
                // Flush does not write the final padded block; that happens when the using block
                // disposes the CryptoStream.
                cryptoStream.Flush();
            }
        }
    }

    public static string md5(string plain)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(plain);
        byte[] hash = MD5.Create().ComputeHash(bytes);
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // x2 gives two lowercase hex digits per byte, so the 16-byte MD5 hash becomes 32
            // characters.
            stringBuilder.Append(hash[i].ToString("x2"));
        }
        return stringBuilder.ToString();
    }

    public static void saveData(string path, string data)
    {
        StreamWriter streamWriter;
        // Both branches overwrite: new StreamWriter(path) truncates an existing file, and
        // CreateText makes a new one.
        if (File.Exists(path))
        {
            streamWriter = new StreamWriter(path);
            streamWriter.Write(data);
        }
        else
        {
            streamWriter = File.CreateText(path);
            streamWriter.Write(data);
        }
        streamWriter.Close();
    }
}
