/*
 * Reads and writes files under the Unity data folder (dataPath) and the persistent data folder
 * (persistentDataPath), and encrypts strings and byte arrays with a Rijndael key kept as printable
 * text. It also maps "lang/" paths to the current language, queues objects that are created over
 * several frames, and splits or rejoins script text around "[comm:...]" tags. Callers reach the
 * one shared object through the static Instance. File reads and writes go through the shared fs,
 * reader and writer fields: fileOpen opens them and fileClose releases them when each read or
 * write ends. The key is created the first time getCryptographyKey is read and stored in
 * cryptographyKey.txt, and its byte length also sets the cipher block size.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// @ingroup Other
/// @brief ファイルパス取得用区分.
public enum PathType
{
	/// <summary>
	/// Resolved by getFilePath under Application.dataPath.
	/// </summary>
	InStorage,
	/// <summary>
	/// Resolved under Application.persistentDataPath; the file methods use this when no type is
	/// given.
	/// </summary>
	ExtStorage,
	/// <summary>
	/// The name is used unchanged as a full path.
	/// </summary>
	Direct,
}

/// @ingroup Other
/// @brief 言語設定用．各言語毎にenumが定義されている.
public enum LanguageNameLabel
{
	/// <summary>
	/// No language selected; getLanguageName then returns an empty string.
	/// </summary>
	None = -1,
	
	/// <summary>
	/// The numeric value is used as an index into LanguageName.name.
	/// </summary>
	Japanese = 0
}

namespace BriveRel
{
/// @ingroup Other
/// @brief ファイルの取得・ソケット関連の処理全般を取り扱うクラス.
public class FileSystem
{
	/// <summary>
	/// Shared by every read and write; only one file is open at a time, and fileClose closes and
	/// clears all three.
	/// </summary>
	private FileStream fs;
	private BinaryReader reader;
	private BinaryWriter writer;
	
	/// <summary>
	/// Set by createFolder and writeFile when they touch InStorage, and cleared when isAssetUpdate
	/// is read.
	/// </summary>
	private bool fAssetUpdate = false;
	
	/// <summary>
	/// Stored under the persistent data path, because hasFile, readFile and writeFile default to
	/// ExtStorage.
	/// </summary>
	private const string cryptographyKeyName = "cryptographyKey.txt";
	/// <summary>
	/// Held in bytes, not bits; 32 bytes gives a 256-bit key and a 256-bit block.
	/// </summary>
	private int cryptographyKeySize = 32;
	/// <summary>
	/// Null until the first read of getCryptographyKey or a valid setCryptographyKey call.
	/// </summary>
	private string cryptographyKey = null;
	
	/// <summary>
	/// Filled and cached on the first call to getLibraryFolderName.
	/// </summary>
	private string libraryFolderName = null;
	
	// スクリプト中で使用されている言語セットを定義する.
	private LanguageNameLabel currentLanguage = LanguageNameLabel.None;
	
	#region シングルトン（C#）
	/// <summary>
	/// Created eagerly when the class is first used, so Instance is never null.
	/// </summary>
	private static FileSystem instance = new FileSystem();
	/// 唯一のインスタンス取得用プロパティ.
	public static FileSystem Instance {
		get {
			return instance;
		}
	}
	#endregion

	public bool isAssetUpdate {
		get {
			// Reading the value also clears it, so each change is reported only once.
			bool temp = fAssetUpdate;
			fAssetUpdate = false;
			return temp;
		}
	}
	
	/// @brief 指定文字列のMD5ハッシュ値を16進文字列にて返す.
	/// @param srcStr ソース文字列.
	/// @return アルゴリズムが MD5 のハッシュ値.
	public string calcMD5(string srcStr)
	{
		// Hashes the UTF-8 bytes and prints each one as two lowercase hex digits, so the result is
		// always 32 characters long.
		MD5 md5 = System.Security.Cryptography.MD5.Create();
		byte[] source = System.Text.Encoding.UTF8.GetBytes(srcStr);
		byte[] dest = md5.ComputeHash(source);
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		foreach (byte b in dest) {
    		builder.Append(b.ToString("x2"));
		}
    	return builder.ToString();
	}
	
	public int getCryptographyKeySize {
		get {
			return cryptographyKeySize;
		}
	}
	
	/// @brief 暗号化キーのバイトサイズを設定する.
	/// @param size 8bit～256bitを指定可能
	public void setCryptographyKeySize(int size)
	{
		// The value is given in bits. Values out of range are ignored and leave the current size
		// unchanged.
		if(size < 0 || size > 256) {
			return;
		}
		// Converts bits to bytes: 128 becomes 16 and 256 becomes 32. Any value from 0 to 7 gives
		// 0.
		cryptographyKeySize = (size >> 3);
	}
	
	/// @brief 乱数により、指定バイトサイズの0を含まない文字を生成し、返す.
	/// @param length 生成する乱数のバイトサイズ.
	/// @return 生成された文字列.
	public string generateRandword(int length)
	{
		// A length of 0 gives an empty string.
		if(length < 0) {
			return null;
		}

		byte[] keyData = new byte[length];
    	RNGCryptoServiceProvider generator = new RNGCryptoServiceProvider();
     	// The bytes are 1 to 255. Taken mod 9, each one maps to a digit from '0' to '8': 200 % 9 =
     	// 2 gives '2'.
     	generator.GetNonZeroBytes(keyData);
		string password = string.Empty;
		for(int i = 0; i < keyData.Length; i++) {
			password += (char)((keyData[i] % 9) + '0');
		}
		generator = null;
		
		return password;
	}
	
	/// @brief 乱数により、p/invoke文字列として使用可能な指定バイトサイズの文字を生成し、返す.
	/// @param length 生成する乱数のバイトサイズ.
	/// @return 生成された文字列.
	public string generatePassword(int length)
	{
		// Only the current key size is accepted, so the result can serve as a key directly.
		if(length != cryptographyKeySize) {
			return null;
		}

		byte[] keyData = new byte[length];
    	RNGCryptoServiceProvider generator = new RNGCryptoServiceProvider();
     	generator.GetNonZeroBytes(keyData);
	
		string password = string.Empty;
		for(int i = 0; i < keyData.Length; i++) {
			// Every character is single-byte ASCII, so the UTF-8 form of the key has exactly
			// length bytes. Example: byte 200 gives 200 % 93 = 14, plus 33 = 47, which is '/'.
			password += (char)((keyData[i] % 93) + 33);	//33 ~ 125
		}
	
		generator = null;
	
		return password;
	}
	
	/// @brief 現在の暗号化キーを作成する.
	public void setCryptographyKey(string key)
	{
		// Keys of the wrong length are ignored, because the key length must match KeySize in the
		// cipher methods.
		if(key == null || key.Length != cryptographyKeySize) {
			return;
		}
		
		cryptographyKey = key;
	}
	
	/// @brief 現在の暗号化キーを取得する.
	public string getCryptographyKey {
		get {
			// On the first read, the key comes from the key file or is newly created and saved.
			if(cryptographyKey == null) {
				if(!hasFile(cryptographyKeyName)) {
					cryptographyKey = generatePassword(cryptographyKeySize);
					byte[] buff = System.Text.Encoding.UTF8.GetBytes(cryptographyKey);
					writeFile(cryptographyKeyName, buff);
				} else  {
					byte[] key = readFile(cryptographyKeyName);
					// A stored key of the wrong length, for example after setCryptographyKeySize,
					// is replaced by a new key and the file is overwritten. This compares bytes
					// with characters, which match because every key character is one byte.
					if(key == null || key.Length != cryptographyKeySize) {
						cryptographyKey = generatePassword(cryptographyKeySize);
						key = System.Text.Encoding.UTF8.GetBytes(cryptographyKey);
						writeFile(cryptographyKeyName, key);
					} else {
						cryptographyKey = System.Text.Encoding.UTF8.GetString(key, 0, key.Length);
					}
				}
			}
			return cryptographyKey;
		}
	}
	
	/// @brief 指定テキストを暗号化する.
	/// @param key AES暗号化で利用する暗号化キー. 不明な場合は1度呼び出したgetCryptographyKeyを参照.
	/// @param text 暗号化するテキスト.
	/// @param mode 暗号化方式. AES暗号化時のモードのデフォルトは"CipherMode.CBC".
	/// @return 暗号化した文字列, 引数が不正である場合はnull.
	public string EnCrypt(string key, string text, CipherMode mode = CipherMode.CBC)
	{
		if(key == null || key.Length == 0 || text == null || text.Length == 0) {
			return null;
		}

		RijndaelManaged aes = new RijndaelManaged();
		// Block and key size both follow the key size: 32 bytes gives 256 bits.
		aes.BlockSize = cryptographyKeySize << 3;
		aes.KeySize = cryptographyKeySize << 3;
		// With zero padding, the output is a multiple of the block size, and binary decryption keeps
		// the trailing zero bytes.
		aes.Padding = PaddingMode.Zeros;
		aes.Mode = mode;
		// The UTF-8 length of the key must equal cryptographyKeySize bytes, which keys from
		// generatePassword satisfy.
		aes.Key = Encoding.UTF8.GetBytes(key);
		if(mode == CipherMode.CBC) {
			// A fresh random IV is made for each call in CBC mode; other modes write no IV.
			aes.GenerateIV();
		}
		
		ICryptoTransform encryptor = aes.CreateEncryptor();
		MemoryStream encryptStream = new MemoryStream();
		CryptoStream cs = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write);
		if(mode == CipherMode.CBC) {
			// The IV goes into the underlying stream before any ciphertext, so the output is IV
			// followed by ciphertext. The Decrypt overloads without an iv argument read it back
			// from there.
			encryptStream.Write(aes.IV, 0, aes.IV.Length);
		}

		byte[] inputBuffer = Encoding.UTF8.GetBytes(text);
		cs.Write(inputBuffer, 0, inputBuffer.Length);
		// Writes the final block, padded with zeros to the block size.
		cs.FlushFinalBlock();
 
		byte[] encrypted = encryptStream.ToArray();
		// Example: an 18-byte text with 32-byte blocks gives 32 IV bytes plus 32 cipher bytes,
		// which is 88 Base64 characters.
		string encryptedBase64 = Convert.ToBase64String(encrypted);
		return encryptedBase64;
	}
	
	/// @brief 指定テキストを復号化する.
	/// @param key AES暗号化で利用する暗号化キー. 不明な場合は1度呼び出したgetCryptographyKeyを参照.
	/// @param iv 復号化時に利用する初期化ベクター.
	/// @param text 復号化するテキスト.
	/// @param mode 暗号化方式. AES暗号化時のモードのデフォルトは"CipherMode.CBC".
	/// @return 復号化した文字列, 引数が不正である場合はnull.
	public string Decrypt(string key, string iv, string text, CipherMode mode = CipherMode.CBC)
	{
		if(key == null || key.Length == 0 || text == null || text.Length == 0) {
			return null;
		}

		RijndaelManaged aes = new RijndaelManaged();
		aes.BlockSize = cryptographyKeySize << 3;
		aes.KeySize = cryptographyKeySize << 3;
		aes.Padding = PaddingMode.Zeros;
		aes.Mode = mode;
		aes.Key = Encoding.UTF8.GetBytes(key);
		
		// The Base64 text must have the layout that EnCrypt produces.
		byte[] encrypted = System.Convert.FromBase64String(text);
		MemoryStream decryptStream = new MemoryStream(encrypted);
		if(mode == CipherMode.CBC) {
			if(iv != null) {
				// A given IV string is used as UTF-8 bytes, and its byte length must equal the
				// block size.
				aes.IV = Encoding.UTF8.GetBytes(iv);
			} else {
				byte[] ivBuff = new byte[cryptographyKeySize];
				// With no IV given, the first block-size bytes of the input are taken as the IV,
				// which matches the prefix EnCrypt writes.
				decryptStream.Read(ivBuff, 0, ivBuff.Length);
				aes.IV = ivBuff;
			}
		}
		
		ICryptoTransform decryptor = aes.CreateDecryptor();
		// The buffer is as long as the whole input, IV included. Only the bytes read are decoded, and
		// the zero padding is trimmed off.
		byte[] decryptData = new byte[encrypted.Length];
		CryptoStream cs = new CryptoStream(decryptStream, decryptor, CryptoStreamMode.Read);
		// Reads from the CryptoStream once; only length bytes are passed on to the decoder.
		int length = cs.Read(decryptData, 0, decryptData.Length);
	
		return System.Text.Encoding.UTF8.GetString(decryptData, 0, length).TrimEnd('\0');
	}

	/// @brief 指定テキストを復号化する.
	public string Decrypt(string key, string text, CipherMode mode = CipherMode.CBC)
	{
		// Passes a null iv, so the IV is read from the start of the data.
		return Decrypt(key, null, text, mode);
	}
	
	/// @brief 指定バイナリを暗号化する.
	public byte[] EnCrypt(string key, byte[] buff, CipherMode mode = CipherMode.CBC)
	{
		if(key == null || key.Length == 0 || buff == null || buff.Length == 0) {
			return null;
		}

		RijndaelManaged aes = new RijndaelManaged();
		aes.BlockSize = cryptographyKeySize << 3;
		aes.KeySize = cryptographyKeySize << 3;
		aes.Padding = PaddingMode.Zeros;
		aes.Mode = mode;
		aes.Key = Encoding.UTF8.GetBytes(key);
		if(mode == CipherMode.CBC) {
			aes.GenerateIV();
		}
		
		ICryptoTransform encryptor = aes.CreateEncryptor();
		MemoryStream encryptStream = new MemoryStream();
		CryptoStream cs = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write);
		if(mode == CipherMode.CBC) {
			encryptStream.Write(aes.IV, 0, aes.IV.Length);
		}

		// Unlike the string overload, the result stays raw bytes and is not Base64-encoded.
		cs.Write(buff, 0, buff.Length);
		cs.FlushFinalBlock();
 
		byte[] encrypted = encryptStream.ToArray();
		return encrypted;
	}
	
	///@brief 指定バイナリを復号化する.
	public byte[] Decrypt(string key, string iv, byte[] buff, CipherMode mode = CipherMode.CBC)
	{
		if(key == null || key.Length == 0 || buff == null || buff.Length == 0) {
			return null;
		}

		RijndaelManaged aes = new RijndaelManaged();
		aes.BlockSize = cryptographyKeySize << 3;
		aes.KeySize = cryptographyKeySize << 3;
		aes.Padding = PaddingMode.Zeros;
		aes.Mode = mode;
		aes.Key = Encoding.UTF8.GetBytes(key);
		
		MemoryStream decryptStream = new MemoryStream(buff);
		int buffSize = buff.Length;
		if(mode == CipherMode.CBC) {
			if(iv != null) {
				aes.IV = Encoding.UTF8.GetBytes(iv);
			} else {
				byte[] ivBuff = new byte[cryptographyKeySize];
				decryptStream.Read(ivBuff, 0, ivBuff.Length);
				aes.IV = ivBuff;
				// When the IV comes from the input, the output buffer leaves out those IV bytes.
				// Example: 32 IV bytes plus 64 cipher bytes give a 64-byte buffer.
				buffSize -= cryptographyKeySize;
			}
		}
		
		ICryptoTransform decryptor = aes.CreateDecryptor();
		byte[] decryptData = new byte[buffSize];
		CryptoStream cs = new CryptoStream(decryptStream, decryptor, CryptoStreamMode.Read);
		cs.Read(decryptData, 0, decryptData.Length);
	
		return decryptData;
	}
	
	///@brief 指定バイナリを復号化する.
	public byte[] Decrypt(string key, byte[] buff, CipherMode mode = CipherMode.CBC)
	{
		// Passes a null iv, so the IV is read from the start of the buffer.
		return Decrypt(key, null, buff, mode);
	}

#region パス名取得関連処理
	/// @brief 保存ディレクトリを取得する.
	public string getLibraryFolderName()
	{
		// Computed once and then cached. Player builds always use "BriveRel".
		if(libraryFolderName == null) {
			// In the Editor the folder is found by looking for the Fade/fadeMask PNG among all
			// PNGs under Assets.
			if(UnityEngine.Application.isEditor == true) {
				string[] paths = getFilesPath(PathType.InStorage, "png");
				if(paths != null) {
					for(int i = 0; i < paths.Length; i++) {
						// Checks both separators, because Directory.GetFiles on Windows can return
						// backslashes.
						int index = checkWord(paths[i], new string[]{"Fade/fadeMask", "Fade\\fadeMask"});
						if(index == -1) {
							continue;
						}
						
						// checkWord returns the first "Assets/" in the path, so the folder taken
						// is the one right after the first Assets directory.
						index = checkWord(paths[i], new string[]{"Assets/", "Assets\\"});
						if(index == -1) {
							continue;
						}
				
						// 7 is the length of "Assets/". The name taken is the folder right after
						// it. Example: ".../Assets/BriveRelCS/Fade/fadeMask.png" gives
						// "BriveRelCS".
						index += 7;
						
						int nameCount = 0;
						// Counts characters until the next separator. If none follows, the name
						// stays null and the fallback is used.
						for(int j = index; j < paths[i].Length; j++) {
							string otherPath = paths[i].Substring(j);
							if(otherPath.StartsWith("/") || otherPath.StartsWith("\\")) {
								libraryFolderName = paths[i].Substring(index, nameCount);
								break;
							}
							nameCount ++;
						}
						// Only the first path that matches both searches is used.
						break;
					}
				}
				if(libraryFolderName == null) {
					libraryFolderName = "BriveRel";	//editorで指定していない場合にとりあえず指定
				}
			} else {
				libraryFolderName = "BriveRel";
			}
		}
		return libraryFolderName;
	}
	
	/// @brief PathTypeに応じたファイルパスを取得する.
	/// @param fileName パスを取得するファイル名.
	/// @param type ファイルパス取得用区分.
	/// @return PathTypeに応じたファイルパス.
	public string getFilePath(string fileName, PathType type)
	{
		// Direct returns the name as given; the DevelopData getters rely on this to pass full
		// paths.
		if(type == PathType.Direct) {
			return fileName;
		} else if(type == PathType.InStorage) {
			//着目しているファイルがAssetの場合はdataPath
			return Application.dataPath + "/" + fileName;
		} else {
			// ExtStorage and any other value resolve under persistentDataPath.
			return Application.persistentDataPath + "/" + fileName;
		}
	}
	
	/// @brief PathTypeに応じたファイルパスを返す.
	/// @param type ファイルパス取得用区分.
	/// @param extension 取得するファイルの拡張子.
	/// @param folder 取得するディレクトリ名.（PathTypeと結合）
	/// @return PathTypeに応じたファイルパス.
	public string[] getFilesPath(PathType type, string extension = "", string folder = "")
	{
		string file = string.Empty;
		if(type == PathType.InStorage) {
			file = Application.dataPath + "/" + folder;
		} else {
			file = Application.persistentDataPath + "/" + folder;
		}

		// An empty or null extension matches all files; "png" gives "*.png".
		string filter = "*";
		if(extension != null && extension.Length > 0) {
			filter += "." + extension;
		}
		// Searches all subfolders, so the result holds full paths from the whole tree.
		return Directory.GetFiles(file, filter, SearchOption.AllDirectories);
	}

	/// @brief PathTypeに応じたファイルパスを返す.
	/// @param path 取得したいファイル名.
	/// @param extension 取得するファイルの拡張子.
	/// @param folder 取得するディレクトリ名.（PathTypeと結合）
	/// @return PathTypeに応じたファイルパス.
	public string[] getFilesPath(string path, string extension = "", string folder = "")
	{
		string filter = "*";
		if(extension != null && extension.Length > 0) {
			filter += "." + extension;
		}
		// Searches under path directly, without joining folder to it.
		return Directory.GetFiles(path, filter, SearchOption.AllDirectories);
	}
#endregion
	
#region ファイル制御
	/// @brief 指定されたファイルの有無を返す.
	public bool hasFile(string fileName, PathType pathType = PathType.ExtStorage)
	{
		if(fileName == null) {
			return false;
		}
		
		// PathType.Direct treats fileName as a full path.
		string path = getFilePath(fileName, pathType);
		return File.Exists(path);
	}
	
	/// @brief 指定されたディレクトリの有無を返す.
	public bool hasDirectory(string dirName, PathType pathType = PathType.ExtStorage)
	{
		if(dirName == null) {
			return false;
		}
		
		string path = getFilePath(dirName, pathType);
		return Directory.Exists(path);
	}
	
	private bool fileOpen(string fileName, PathType pathType = PathType.ExtStorage)
	{
		string path = getFilePath(fileName, pathType);
		// OpenOrCreate does not truncate; writeFile deletes the file first so that old bytes are
		// not left behind.
		fs = new System.IO.FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
		if(fs == null) {
			fileClose();
			return false;
		}
		MainSystemCore.debugPrint("fileOpen:" + path);
	    // Moves to the start so reads and writes begin at offset 0.
	    fs.Seek(0, System.IO.SeekOrigin.Begin);
		return true;
	}
	
	private void fileClose()
	{
		if(fs != null) {
			// Closes the stream first, then the reader and the writer, and sets each field to null
			// so the next fileOpen starts fresh.
			fs.Close();
			fs = null;
		}
		if(reader != null) {
			reader.Close();
			reader = null;
		}
		if(writer != null) {
			writer.Close();
			writer = null;
		}
	}
	
	/// @brief 指定されたディレクトリを生成する.
	public bool createFolder(string dirName, PathType pathType = PathType.ExtStorage)
	{
		// 存在の有無判断は、Windowsの場合は有効、Mac, Iosはfalseのため、読み込み速度を向上させつつ結果は同一にしている.
		if(hasDirectory(dirName, pathType)) {
			// Returns false both when the folder already exists and when it could not be created.
			return false;
		}
		
		string path = getFilePath(dirName, pathType);
		if(pathType == PathType.InStorage) {
			// Marks an asset-side change that isAssetUpdate will report.
			fAssetUpdate = true;
		}
		Directory.CreateDirectory(path);
		// Success is confirmed by checking that the folder now exists, not by the call alone.
		if(hasDirectory(dirName, pathType)) {
			return true;
		}
		return false;
	}
	
	/// @brief 指定されたファイルを削除する.
	public void deleteFile(string fileName, PathType pathType = PathType.ExtStorage)
	{
		// A missing file is silently ignored.
		if(!hasFile(fileName, pathType)) {
			return;
		}
		
		string path = getFilePath(fileName, pathType);
		FileInfo fi = new FileInfo(path);
		if(fi == null) {
			return;
		}
		fi.Delete();
	}
	
	/// @brief 指定したファイルの内容を読みだす.
	public byte[] readFile(string fileName, PathType pathType = PathType.ExtStorage)
	{
		if(!hasFile(fileName, pathType)) {
			return null;
		}
		
		if(!fileOpen(fileName, pathType)) {
			return null;
		}
		
		reader = new BinaryReader(fs);
		if(reader == null) {
			fileClose();
			return null;
		}

    	// Reads the whole file in one call; the int cast limits this to files under 2 GB.
    	byte[] buff = reader.ReadBytes((int)fs.Length);
		fileClose();
		return buff;
	}
	
	/// @brief pathの最適化準備が完了している場合ファイルを読み込む.
	/// @iOSの場合は、InStorageから読み込み、Androidの場合はアップデート対応としてExtStorageを読み込む
	/// @アップデート対象のファイルは、InStorageに必ず存在し、ExtStorageだけはversion問題が存在
	public byte[] readOptimalFile(string fileName)
	{
		// The persistent copy wins over the one under dataPath, so updated files placed there
		// replace the bundled ones.
		if(hasFile(fileName, PathType.ExtStorage)) {
			return readFile(fileName, PathType.ExtStorage);
		} else if(hasFile(fileName, PathType.InStorage)) {
			return readFile(fileName, PathType.InStorage);
		}
		return null;
	}
	
	/// @brief 指定したファイルに書き出す.
	public void writeFile(string fileName, byte[] buff, PathType pathType = PathType.ExtStorage)
	{
		if(buff == null) {
			return;
		}
		writeFile(fileName, buff, 0, buff.Length, pathType);
	}

	/// @brief 指定したファイルに書き出す.
	public void writeFile(string fileName, byte[] buff, int offset, int size, PathType pathType = PathType.ExtStorage)
	{
		// Any existing file is deleted before the arguments are checked, so a call with size 0 or
		// a null buffer still removes the file.
		if(hasFile(fileName, pathType)) {
			deleteFile(fileName, pathType);
		}
		
		// Null names and empty sizes write nothing.
		if(fileName == null || buff == null || size <= 0 || !fileOpen(fileName, pathType)) {
			return;
		}
		
		writer = new BinaryWriter(fs);
		if(writer == null) {
			fileClose();
			return;
		}
		// Writes under dataPath raise the asset-update flag.
		if(pathType == PathType.InStorage) {
			fAssetUpdate = true;
		}
		writer.Write(buff, offset, size);
		fileClose();	//２度書きは不可のためすべて書き込んで１度で閉じる．
	}
#endregion
	
#region　言語設定用
	/// @brief ゲーム起動時に自分の使用している言語を初期化する.
	/// @ゲーム起動時にgetLanguageNamePathを用いる場合は必ず事前に呼び出す必要がある.
	public void initializeLanguage()
	{
		// メイン言語セットを最初の言語と定めている.定義がない場合は、nullと定義
		if(!LanguageName.name[0].Equals("None")) {
			// Chooses language 0 unless the first entry of LanguageName.name is "None".
			setLanguage( (LanguageNameLabel)0);
		}
	}
	
	public string getLanguageName {
		get {
			// With no language set, callers that build paths get an empty prefix.
			if(currentLanguage == LanguageNameLabel.None) {
				return string.Empty;
			}
			// An index beyond the name list also gives an empty string instead of throwing.
			if(((int)currentLanguage) >= LanguageName.name.Length) {
				return string.Empty;
			}
			return LanguageName.name[((int)currentLanguage)];
		}
	}
	
	/// @param label ゲーム毎に用意した、言語一覧.
	public void setLanguage(LanguageNameLabel label)
	{
		currentLanguage = label;
	}

	///@brief 指定ファイルパスの指定起点がlang/以外で始まっているか判断する
	public bool checkLanguageKeyWord(string fileName)
	{
        if (fileName == null || fileName.Length == 0) {
		    return false;
        }
		
		int index = -1;
		// checkWord returns the first place where "lang/" appears, so "data/lang/a" gives 5 and
		// the result is false.
		int tempIndex = checkWord(fileName, new string[]{"lang/"});
			
		index = tempIndex;
			
		// Only a path that starts with "lang/" counts.
		if(tempIndex != -1 && index == 0) {
			return true;
		}
		return false;
	}
	
	/// @brief 指定のファイルパスを、ゲーム毎の言語設定に応じて補正する.
	/// @brief lang/から始まる指定があった場合は、マルチ言語対応として、ファイル名の先頭に配置している言語を呼び出す
	/// @brief 呼び出すまでに、該当マルチ言語に対応したファイル名にしておくことで、インタラクティブに補正してくれる.
	public string getLanguageNamePath(string fileName)
	{
		if(fileName == null || fileName.Length == 0) {
			return null;
		}
		
		int index = -1;
		int tempIndex = checkWord(fileName, new string[]{"lang/"});
		
		index = tempIndex;
		
		// Example: "lang/bg.png" with language name "Japanese" becomes "Japanese/bg.png". With no
		// language set it becomes "/bg.png".
		if(tempIndex != -1 && index == 0) {
			if(MainSystemCore.Instance != null) {
				//lang　スタート前提で始まる場合は必ず言語の先頭が含まれているため、
				//文字数を考慮せずピッタリ取るだけにしている
				fileName = getLanguageName + fileName.Substring("lang".Length);
			}
		}
		
		return fileName;
	}
	
	/// 指定した文字列から指定した文字列が先頭に入っているかチェックする.
	/// 1文字目から順番にチェックを行い、見つかった段階で場所を返すため、先頭にある場合のみ0が帰還される.
	public int checkWord(string str, string[] word)
	{
		// Null or empty input gives -1.
		if(str == null || str.Length == 0 || word == null || word.Length == 0) {
			return -1;
		}
		
		for(int i = 0; i < word.Length; i++) {
			//気持ち速度向上を図るために、配列が空になっている事があるかもしれないので初期段階でチェックしておく
			if(word[i] == null || word[i].Length == 0) {
				// One null or empty search word makes the whole call return -1.
				return -1;
			}
		}
		
		// Tries each start position from left to right and each word in turn, so the earliest
		// position wins. Example: "a/Assets/x" with "Assets/" gives 2.
		for(int i = 0; i < str.Length; i++) {
			//対象文字列から初期段階で探して、見つけたところから判断に入ることでチェックを高速化する
			string targetStr = str.Substring(i);
			for(int j = 0; j < word.Length; j++) {
				//判断する指定文字が含まれていればreturnしていく
				if(targetStr.StartsWith(word[j])) {
					return i;
				}
			}
		}
		return -1;
	}
#endregion
	
#region　次期素材取得
	/// @brief 他にアセットファイルが展開されているはず、次期素材展開先ディレクトリ取得
	public string getDevelopDataFolderPath {
		get {
			string fileroot = string.Empty;
			// In the Editor the root is the folder above Assets: "/proj/Assets" gives "/proj/".
			if(UnityEngine.Application.isEditor == true) {
				//Editor環境.
				string dataPath = Application.dataPath;
				char[] dataString = dataPath.ToCharArray();
				int index = -1;
				// Scans from the end for the last '/'.
				for(int i = dataString.Length - 1; i >= 0; i--) {
					//最後の/が届くまで移動
					if(dataString[i] == '/') {
						index = i;
						break;
					}
				}
				if(index != -1) {
					fileroot = dataPath.Substring(0, index + 1);
				}
			} else if((DeviceInfo.Instance.getOSType == OSType.WINDOWS) || (DeviceInfo.Instance.getOSType == OSType.WIN64) || (DeviceInfo.Instance.getOSType == OSType.MAC)) {
				//PC環境.
				string dataPath = Application.dataPath;
				char[] dataString = dataPath.ToCharArray();
				int index = -1;
				// On Mac the root is the folder that holds the .app bundle:
				// "/Apps/Game.app/Contents" gives "/Apps/".
				if(DeviceInfo.Instance.getOSType == OSType.MAC) {
					//Macの場合は末尾検査と、.を見つけて次の/まで
					for(int i = dataString.Length - 1; i >= 0; i--) {
						//Macの場合は最後の/が届くまで移動
						if(dataString[i] == '.') {
							// Continues from the '.' back to the '/' before it.
							for(; i >= 0; i--) {
								//.を見つけたら次の/の位置を見つける
								if(dataString[i] == '/') {
									index = i;
									break;
								}
							}
							break;
						}
					}
				} else {
					// On Windows the root is the folder that holds the "_Data" folder:
					// "C:/Game/Game_Data" gives "C:/Game/".
					string exName = "_Data";
					//Windowsの場合は末尾検査と、Dataを見つけて次の/まで
					for(int i = dataString.Length - 1; i >= 0; i--) {
						// The length check keeps the substring inside the array.
						if((dataString.Length - i) >= exName.Length && new string(dataString, i, exName.Length).Equals(exName)) {
							for(; i >= 0; i--) {
								//_Dataを見つけたら次の/の位置を見つける
								if(dataString[i] == '/') {
									index = i;
									break;
								}
							}
							break;
						}
					}
				}

				if(index != -1) {
					fileroot = dataPath.Substring(0, index + 1);
				}
			} else {
				//端末実機環境.
				fileroot = Application.persistentDataPath + "/";
				// On devices the persistent path is returned at once, with no DevelopData
				// subfolder and no folder creation.
				return fileroot;
			}
			// If no separator was found, fileroot is empty and the path becomes the relative
			// "DevelopData/".
			fileroot += "DevelopData/";
			// Direct is used because fileroot is already a full path; createFolder does nothing if
			// the folder exists.
			createFolder(fileroot, PathType.Direct);
			return fileroot;
		}
	}
	
	/// @brief 他にアセットファイルが展開されているはず、次期素材展開先ディレクトリから、シナリオ取得用ディレクトリ取得
	public string getDevelopDataScenarioFolderPath {
		get {
			//PC環境でのみデバック用に取得するファイルが存在する可能性を持たせる
			string fileroot = getDevelopDataFolderPath;
			// The subfolder is added and created only in the Editor and on PC; on devices the bare
			// persistent path is returned.
			if((UnityEngine.Application.isEditor == true) || (DeviceInfo.Instance.getOSType == OSType.WINDOWS) || (DeviceInfo.Instance.getOSType == OSType.WIN64) || (DeviceInfo.Instance.getOSType == OSType.MAC)) {
				fileroot = fileroot + "Scenario/Script/";
				createFolder(fileroot, PathType.Direct);
			}
			return fileroot;
		}
	}
	
	/// @brief 他にアセットファイルが展開されているはず、次期素材展開先ディレクトリから、マクロ取得用ディレクトリ取得
	public string getDevelopDataMacroFolderPath {
		get {
			//PC環境でのみデバック用に取得するファイルが存在する可能性を持たせる
			string fileroot = getDevelopDataFolderPath;
			// Same platform rule as the Scenario folder, with "Macro/" added.
			if((UnityEngine.Application.isEditor == true) || (DeviceInfo.Instance.getOSType == OSType.WINDOWS) || (DeviceInfo.Instance.getOSType == OSType.WIN64) || (DeviceInfo.Instance.getOSType == OSType.MAC)) {
				fileroot = fileroot + "Macro/";
				createFolder(fileroot, PathType.Direct);
			}
			return fileroot;
		}
	}
	
	/// @brief 他にアセットファイルが展開されているはず、次期素材展開先ディレクトリから、リスト取得用ディレクトリ取得
	public string getDevelopDataListFolderPath {
		get {
			//PC環境でのみデバック用に取得するファイルが存在する可能性を持たせる
			string fileroot = getDevelopDataFolderPath;
			// Same platform rule, with "List/" added.
			if((UnityEngine.Application.isEditor == true) || (DeviceInfo.Instance.getOSType == OSType.WINDOWS) || (DeviceInfo.Instance.getOSType == OSType.WIN64) || (DeviceInfo.Instance.getOSType == OSType.MAC)) {
				fileroot = fileroot + "List/";
				createFolder(fileroot, PathType.Direct);
			}
			return fileroot;
		}
	}
	
	/// @brief 他にアセットファイルが展開されているはず、次期素材展開先ディレクトリから、画像取得用ディレクトリ取得
	public string getDevelopDataPictureFolderPath {
		get {
			//PC環境でのみデバック用に取得するファイルが存在する可能性を持たせる
			string fileroot = getDevelopDataFolderPath;
			// Same platform rule, with "Picture/" added.
			if((UnityEngine.Application.isEditor == true) || (DeviceInfo.Instance.getOSType == OSType.WINDOWS) || (DeviceInfo.Instance.getOSType == OSType.WIN64) || (DeviceInfo.Instance.getOSType == OSType.MAC)) {
				fileroot = fileroot + "Picture/";
				createFolder(fileroot, PathType.Direct);
			}
			return fileroot;
		}
	}
#endregion

#region　オブジェクト読み込み関連
	/// <summary>
	/// Size of the load queue; further entries are dropped.
	/// </summary>
	public const int LOAD_OBJECT_MAX = 100;

	/// <summary>
	/// Number of queued entries; currentloadObjectCount is how many executeObjectLoad has handled
	/// so far.
	/// </summary>
	private int loadObjectCount;
	private int currentloadObjectCount;
	/// <summary>
	/// True from the start of executeObjectLoad until initializeObjectLoad runs at its end.
	/// </summary>
	private bool fLoadObject;
	/// <summary>
	/// The arrays below are parallel: each index describes one queued object.
	/// </summary>
	private GameObject[] loadObject = new GameObject[LOAD_OBJECT_MAX];
	private GameObject[] loadCallerObject = new GameObject[LOAD_OBJECT_MAX];
	private GameObject[] loadParentObject = new GameObject[LOAD_OBJECT_MAX];
	/// <summary>
	/// An x of 10000 marks an entry with no copied transform.
	/// </summary>
	private Vector3[] loadPosRef = new Vector3[LOAD_OBJECT_MAX];
	private Vector3[] loadAngRef = new Vector3[LOAD_OBJECT_MAX];
	private Vector3[] loadScaRef = new Vector3[LOAD_OBJECT_MAX];

	/// @brief ゲームオブジェクト読み込み処理を初期化する.
	public void initializeObjectLoad()
	{
		currentloadObjectCount = 0;
		loadObjectCount = 0;
		fLoadObject = false;
		// Only positions and parents are reset. Call this before queuing so the sentinel x of
		// 10000 is in place.
		for(int i = 0; i < LOAD_OBJECT_MAX; i++) {
			//再初期化する場合のために、0で設定せず画面外の位置で設定
			loadPosRef[i] = new Vector3(10000, 10000, 10000);
			loadParentObject[i] = null;
		}
	}

	/// @brief ゲームオブジェクトの読み込み処理中かどうか.
	public bool isObjectLoad()
	{
		return fLoadObject;
	}

	/// @brief ゲームオブジェクト化したい素材とその素材のトランスフォームを指定する.
	/// @param obj ゲームオブジェクト化する映像素材.
	/// @param fPosref 各種親子付けを行う場合は、実行したい機能に応じた値をビットで設定する.
	/// @param traref 座標や回転や大きさを継承したい場合は指定する.
	/// @param caller 実行者であるオブジェクトを指定する（Inpactのみ）.
	public void setObjectLoad(GameObject obj, int fPosref, Transform traref, GameObject caller = null)
	{
		if(obj == null) {
			return;
		}
		// Entries past LOAD_OBJECT_MAX are ignored without notice.
		if(loadObjectCount >= loadObject.Length) {
			return;
		}
		loadObject[loadObjectCount] = obj;
		loadCallerObject[loadObjectCount] = caller;
		// Bit 0x01 copies traref's local position, rotation and scale, so traref must not be null
		// when it is set.
		if((fPosref & 0x01) != 0) {
			loadPosRef[loadObjectCount] = traref.localPosition;
			loadAngRef[loadObjectCount] = traref.localEulerAngles;
			loadScaRef[loadObjectCount] = traref.localScale;
		}
		// Bit 0x10 makes the new object a child of traref's parent, if it has one.
		if((fPosref & 0x10) != 0) {
			// Both bits can be combined, as in 0x11.
			if(traref.parent != null) {
				loadParentObject[loadObjectCount] = traref.parent.gameObject;
			}
		}
		loadObjectCount++;
	}
	
	/// @brief ゲームオブジェクト化したい素材とその素材のトランスフォームを指定する.
	/// @param obj ゲームオブジェクト化する映像素材の配列.
	/// @param fPosref 各種親子付けを行う場合は、実行したい機能に応じた値をビットで設定する.
	/// @param traref 座標や回転や大きさを継承したい場合は指定する.
	/// @param caller 実行者であるオブジェクトを指定する（Inpactのみ）.
	public void setObjectLoad(GameObject[] obj, int fPosref, Transform traref, GameObject caller = null)
	{
		if(obj == null || obj.Length == 0) {
			return;
		}

		for(int i = 0; i < obj.Length; i++) {
			if(loadObjectCount >= loadObject.Length) {
				return;
			}
			loadObject[loadObjectCount] = obj[i];
			loadCallerObject[loadObjectCount] = caller;
			if((fPosref & 0x01) != 0) {
				loadPosRef[loadObjectCount] = traref.localPosition;
				loadAngRef[loadObjectCount] = traref.localEulerAngles;
				loadScaRef[loadObjectCount] = traref.localScale;
			}
			if((fPosref & 0x10) != 0) {
				if(traref.parent != null) {
					loadParentObject[loadObjectCount] = traref.parent.gameObject;
				}
			}
			loadObjectCount++;
		}
	}

	/// @brief オブジェクトの読み込み進捗状況を取得する.
	/// @return オブジェクトの読み込み状況 0.0f～1.0f.
	public float getObjectLoadProgress()
	{
		// Returns 1 when the counts are equal, which also covers an empty queue and avoids
		// dividing by zero.
		if(currentloadObjectCount == loadObjectCount) {
			return 1.0f;
		}
		// Example: 3 of 4 handled gives 0.75.
		float value = (float)((float)currentloadObjectCount / (float)loadObjectCount);
		if(value > 1.0f) {
			value = 1.0f;
		}
		return value;
	}
	
	///	@brief シナリオ読み込み関連系：指定したゲームオブジェクトをGameObjectMGRから取得し、生成する.
	public IEnumerator executeObjectLoad()
	{
		// Set before the first yield, so callers see loading at once.
		fLoadObject = true;
		yield return null;
		while(currentloadObjectCount < loadObjectCount) {
			if(loadObject[currentloadObjectCount] != null) {
				GameObject obj = null;
				// Looks up a registered name for the object; the object is created by that name
				// when one exists, otherwise from the object itself.
				string objName = GameObjectMGR.Instance.getGameObjectName(loadObject[currentloadObjectCount].name);
				if(objName != null && objName.Length > 0) {
					obj = GameObjectMGR.Instance.createGameObject(objName);
				} else {
					obj = GameObjectMGR.Instance.createGameObject(loadObject[currentloadObjectCount]);
				}
				if(obj != null) {
					// Applies the copied transform only when the entry is not marked with the
					// 10000 sentinel.
					if(loadPosRef[currentloadObjectCount].x != 10000f) {
						obj.transform.localPosition = loadPosRef[currentloadObjectCount];
						obj.transform.localEulerAngles = loadAngRef[currentloadObjectCount];
						obj.transform.localScale = loadScaRef[currentloadObjectCount];
					}
					if(loadParentObject[currentloadObjectCount] != null) {
						GameObjectMGR.Instance.setParentObject(obj, loadParentObject[currentloadObjectCount]);
					}
					// Passes the queued caller on to objects that have an OtherObjectActionCore
					// component.
					OtherObjectActionCore objAct = obj.GetComponent<OtherObjectActionCore>();
					if(objAct != null) {
						objAct.setCallerObject(loadCallerObject[currentloadObjectCount]);
					}
				}
			}
			currentloadObjectCount++;
			// Waits one frame between objects only when another object follows, so the last one
			// needs no extra frame.
			if(currentloadObjectCount < loadObject.Length && loadObject[currentloadObjectCount] != null) {
				yield return null;
			}
		}
		// Resets the counts and the flag when all entries are done.
		initializeObjectLoad();
	}
	
#region　スクリプト内のテキスト情報から会話文と制御情報を分ける
	///　@brief スクリプト内のテキスト情報から会話文と制御情報を分ける
	public string[] separationScriptText(string script, string fileName = null)
	{
		if(script == null || script.Length == 0) {
			return null;
		}
		char[] charPath = script.ToCharArray();
		if(charPath == null || charPath.Length == 0) {
			return null;
		}
		
		List<Dictionary<string, System.Object>> posLog = new List<Dictionary<string, System.Object>>();
		
		string textPath = string.Empty;
		int i = 0;
		while(i < charPath.Length) {
			// Matches "[comm:" only when at least one more character follows, so a marker that
			// ends the script stays plain text.
			if(i < charPath.Length - 6 && new string(charPath, i, 6).Equals("[comm:")) {
				Dictionary<string, System.Object> comm = new Dictionary<string, System.Object>();
				// pos is the length of the plain text so far, which is the place where the tag
				// goes back in.
				comm.Add("pos", textPath.Length);
				string tag = string.Empty;
				// Copies characters up to and including ']'. Without a ']' the tag runs to the end
				// of the script.
				while(i < charPath.Length) {
					if(charPath[i] == ']') {
						tag += charPath[i++];
						break;
					}
					tag += charPath[i++];
				}
				comm.Add("comm", tag);
				posLog.Add(comm);
			} else {
				textPath += charPath[i++];
			}
		}
		// Example: "ab[comm:x]cd" gives text "abcd" and one entry with pos 2 and comm "[comm:x]".
		string commStr = MainSystem.jsonSerialize(posLog);
		if(fileName != null && fileName.Length > 0) {
			if(commStr != null && commStr.Length > 0) {
				byte[] stream = System.Text.Encoding.UTF8.GetBytes(commStr);
				// With a file name, the command JSON and the plain text are saved as "comm_" and
				// "text_" files in the scenario folder.
				Instance.writeFile(Instance.getDevelopDataScenarioFolderPath + "comm_" + fileName, stream, PathType.Direct);
			}
			if(textPath != null && textPath.Length > 0) {
				byte[] stream = System.Text.Encoding.UTF8.GetBytes(textPath);
				Instance.writeFile(Instance.getDevelopDataScenarioFolderPath + "text_" + fileName, stream, PathType.Direct);
			}			
		}
		// Index 0 holds the command JSON and index 1 holds the plain text, the order that
		// synthesisScriptText expects.
		return new string[]{commStr, textPath};
	}
	
	///	@brief 会話文と制御情報を統合する.
	public string synthesisScriptText(string commandText, string text)
	{
		if(text == null || text.Length == 0) {
			return null;
		}
		string textPath = string.Empty;
		// Command text of 5 characters or fewer, or the literal "null", means there are no tags,
		// so the text comes back unchanged.
		if(commandText == null || commandText.Length <= 5) {
			return text;
		}
		if(commandText.Equals("null")) {
			return text;
		}
		int i = 0;
		char[] charPath = text.ToCharArray();
		int index = 0;
		// The JSON must deserialize to a Dictionary array; anything else gives null.
		Dictionary<string, System.Object>[] comm = MainSystem.jsonDeserialize(commandText) as Dictionary<string, System.Object>[];
		if(comm == null) {
			return null;
		}
		// Entries are taken in order, so their pos values must not decrease.
		int pos = int.Parse(comm[index]["pos"].ToString());
		string tag = comm[index]["comm"].ToString();
		// The loop runs to i equal to the text length, so a tag recorded at the very end is still
		// inserted.
		while(i <= charPath.Length) {
			// i is not advanced here, so several tags at the same position are all inserted in
			// their order.
			if(pos == i) {
				//元の文字列に失った情報を代入
				textPath += tag;
				// -1 never equals i, so once all entries are used the rest of the text is copied.
				pos = -1;
				
				index++;
				if(index < comm.Length) {
					pos = int.Parse(comm[index]["pos"].ToString());
					tag = comm[index]["comm"].ToString();
				}
			} else {
				//失ったところまで文字列を変化させる
				if(i >= charPath.Length) {
					// Stops after the last character when no tag is left at the end. Example:
					// "abcd" with pos 2 gives "ab[comm:x]cd".
					break;
				}
				textPath += (charPath[i++]);
			}
		}
		return textPath;
	}
#endregion
#endregion
}
}
