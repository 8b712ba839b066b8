/*
 * Each test gets its own temporary folder as Application.persistentDataPath, and the SDK test
 * assets as dataPath, so FileSystem.Instance writes into a folder that Dispose then deletes. The
 * tests cover writing and deleting files by PathType, reading from the asset folder, rewriting
 * "lang" paths to the language folder, the per-install AES key and MD5.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BriveRel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Files by PathType, language paths, AES with the per-install key, MD5.
	[Collection("PlayerLoop")]
	public class FileSystemTests : IDisposable
	{
		/// <summary>
		/// A GUID in the name keeps each test's files apart from any other run's.
		/// </summary>
		readonly string persistent = Path.Combine(Path.GetTempPath(), "files-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// A singleton shared by every test, so it sees only the Application paths that the
		/// constructor sets.
		/// </summary>
		readonly FileSystem files = FileSystem.Instance;

		public FileSystemTests()
		{
			Application.dataPath = SdkTests.Assets;
			Application.persistentDataPath = persistent;
			// The folder must exist before the first write.
			Directory.CreateDirectory(persistent);
		}

		public void Dispose()
		{
			// The delete is recursive, so it also removes cryptographyKey.txt and anything the
			// test left behind.
			Directory.Delete(persistent, true);
		}

		[Fact]
		public void FilesAreWrittenReadAndDeletedByPathType()
		{
			files.writeFile("save.dat", Encoding.UTF8.GetBytes("level=3"));
			// With no PathType, the file lands directly under persistentDataPath.
			Assert.True(File.Exists(Path.Combine(persistent, "save.dat")));
			Assert.Equal("level=3", Encoding.UTF8.GetString(files.readOptimalFile("save.dat")));
			// PathType.InStorage reads from the assets under dataPath.
			Assert.Equal("api,http://127.0.0.1:18080,", Encoding.UTF8.GetString(files.readFile("/BriveRel/Menu/Resources/httpURL.txt", PathType.InStorage)));

			files.deleteFile("save.dat");
			Assert.False(files.hasFile("save.dat"));
			// A missing file reads as null rather than throwing.
			Assert.Null(files.readOptimalFile("save.dat"));
		}

		[Fact]
		public void LanguagePathsTakeTheLanguageFolder()
		{
			// MainSystem is created before initializeLanguage, the order this test keeps.
			MainSystem.createInstance();
			files.initializeLanguage();
			// Only a leading "lang" segment becomes the language folder; one deeper in the path
			// stays as it is.
			Assert.Equal("Japanese/Scenario/a.txt", files.getLanguageNamePath("lang/Scenario/a.txt"));
			Assert.Equal("Scenario/lang/a.txt", files.getLanguageNamePath("Scenario/lang/a.txt"));
		}

		[Fact]
		public void EncryptionRoundTripsWithTheKeyKeptForThisInstall()
		{
			string key = files.getCryptographyKey;
			Assert.Equal(32, key.Length);
			// Reading the key also stores it as cryptographyKey.txt, so every later call in this
			// install gets the same key.
			Assert.Equal(key, File.ReadAllText(Path.Combine(persistent, "cryptographyKey.txt")));

			string secret = files.EnCrypt(key, "The quick brown fox jumps over the lazy dog");
			Assert.Equal(32 + 64, Convert.FromBase64String(secret).Length);
			// Two encryptions of the same text differ, yet both decrypt with the one key.
			Assert.NotEqual(secret, files.EnCrypt(key, "The quick brown fox jumps over the lazy dog"));
			Assert.Equal("The quick brown fox jumps over the lazy dog", files.Decrypt(key, secret));

			byte[] ecb = files.EnCrypt(key, new byte[] { 1, 2, 3 }, CipherMode.ECB);
			// Only the first three bytes are compared, so any bytes past the input's length in the
			// decrypted array don't affect the result.
			Assert.Equal(new byte[] { 1, 2, 3 }, files.Decrypt(key, null, ecb, CipherMode.ECB).AsSpan(0, 3).ToArray());
			Assert.Equal("5eb63bbbe01eeed093cb22bb8f5acdc3", files.calcMD5("hello world"));
		}
	}
}
