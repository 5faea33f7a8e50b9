using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Shared helpers: the UI's screen size, child lookup by name and the save file's encryption.
/// </summary>
public static class Etc
{
	public static float fScreenWidth;
	public static float fScreenHeight;

	/// <summary>
	/// The UI is 720 units high and as wide as the screen's aspect allows, so 1280x720 gives 1280.
	/// </summary>
	public static void CalculateSize()
	{
		fScreenHeight = 720.0f;
		fScreenWidth = 720.0f * Screen.width / Screen.height;
	}

	/// <summary>
	/// First object of that name below parent at any depth, inactive ones included; null if none.
	/// </summary>
	public static GameObject getChildGameObject(GameObject parent, string name)
	{
		Transform[] children = parent.transform.GetComponentsInChildren<Transform>(true);
		for (int i = 1; i < children.Length; ++i) {
			if (children[i].gameObject.name == name)
				return children[i].gameObject;
		}
		return null;
	}

	/// <summary>
	/// AES-GCM with a key derived from the key string; Base64 of nonce, tag and cipher text.
	/// </summary>
	public static string EncryptText(string text, string key)
	{
		byte[] plain = Encoding.UTF8.GetBytes(text);
		byte[] data = new byte[12 + 16 + plain.Length];
		RandomNumberGenerator.Fill(data.AsSpan(0, 12));
		using (AesGcm aes = new AesGcm(SHA256.HashData(Encoding.UTF8.GetBytes(key)), 16)) {
			aes.Encrypt(data.AsSpan(0, 12), plain, data.AsSpan(28), data.AsSpan(12, 16));
		}
		return Convert.ToBase64String(data);
	}

	/// <summary>
	/// Throws when the text was not made by EncryptText with this key.
	/// </summary>
	public static string DecryptText(string text, string key)
	{
		byte[] data = Convert.FromBase64String(text);
		if (data.Length < 28)
			throw new CryptographicException("not an encrypted text");
		byte[] plain = new byte[data.Length - 28];
		using (AesGcm aes = new AesGcm(SHA256.HashData(Encoding.UTF8.GetBytes(key)), 16)) {
			aes.Decrypt(data.AsSpan(0, 12), data.AsSpan(28), data.AsSpan(12, 16), plain);
		}
		return Encoding.UTF8.GetString(plain);
	}
}
