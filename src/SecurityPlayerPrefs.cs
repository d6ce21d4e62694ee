/*
 * Keeps strings in PlayerPrefs in encrypted form. The value is TripleDES-encrypted in ECB mode
 * with the caller's key and Base64-encoded. The entry name is the MD5 digest of the key name, read
 * back as UTF-8 text. GetString derives the name the same way and decrypts, so both calls need
 * identical key bytes forming a valid 16- or 24-byte TripleDES key.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
	
public class SecurityPlayerPrefs : MonoBehaviour  
{
	public static void SetString(string _key, string _value, byte[] _secret) 
	{
		MD5 md5 = MD5.Create ();
		byte[] _hash = md5.ComputeHash(Encoding.UTF8.GetBytes(_key));
		string _hashKey = Encoding.UTF8.GetString (_hash);

		byte[] _origin;
		byte[] _encryption;

		_origin = Encoding.UTF8.GetBytes (_value);

		TripleDES _des = new TripleDESCryptoServiceProvider ();
		_des.Key = _secret;
		_des.Mode = CipherMode.ECB;

		ICryptoTransform _crypto = _des.CreateEncryptor ();
		_encryption = _crypto.TransformFinalBlock (_origin, 0, _origin.Length);
		
		string _storedString = Convert.ToBase64String (_encryption);

		PlayerPrefs.SetString (_hashKey, _storedString);
		// Every write is saved immediately.
		PlayerPrefs.Save ();
	}

	public static string GetString(string _key, byte[] _secret) 
	{
		MD5 md5 = MD5.Create ();
		byte[] _hash = md5.ComputeHash(Encoding.UTF8.GetBytes(_key));
		string _hashKey = Encoding.UTF8.GetString (_hash);
		
		// A missing entry returns null instead of throwing.
		if(!PlayerPrefs.HasKey(_hashKey))
			return null;

		string _storedString = PlayerPrefs.GetString (_hashKey);
		byte[] _storedData = Convert.FromBase64String (_storedString);

		TripleDES _des = new TripleDESCryptoServiceProvider ();
		_des.Key = _secret;
		_des.Mode = CipherMode.ECB;

		ICryptoTransform _crypto = _des.CreateDecryptor ();
		byte[] _data = _crypto.TransformFinalBlock (_storedData, 0, _storedData.Length);
		string _result = Encoding.UTF8.GetString (_data);

		return _result;
	}
}
