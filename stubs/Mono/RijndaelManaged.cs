// Stand-in for Mono's System.Security.Cryptography.RijndaelManaged, which Unity ships and which accepts
// 128-, 192- and 256-bit blocks (.NET's takes 128 only); the cipher is handed on to BouncyCastle's RijndaelEngine.
// It sits in namespace BriveRel so that BriveRel/FileSystem.cs finds it before the System type.
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace BriveRel
{
	/// <summary>
	/// Encrypts with BouncyCastle's Rijndael engine in CBC or ECB. Mono's class also pads with
	/// PKCS7, ANSI X9.23 and ISO 10126, but this one takes only Zeros or None, so its own PKCS7
	/// default throws when a transform is made until Padding is changed. A short final block is
	/// also zero-filled here even under None, where the real class throws.
	/// </summary>
	public class RijndaelManaged : SymmetricAlgorithm
	{
		public RijndaelManaged()
		{
			LegalBlockSizesValue = new[] { new KeySizes(128, 256, 64) };
			LegalKeySizesValue = new[] { new KeySizes(128, 256, 64) };
			BlockSizeValue = 128;
			KeySizeValue = 256;
			FeedbackSizeValue = 128;
			ModeValue = CipherMode.CBC;
			PaddingValue = PaddingMode.PKCS7;
		}

		public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV) { return new Transform(this, rgbKey, rgbIV, true); }
		public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV) { return new Transform(this, rgbKey, rgbIV, false); }

		public override void GenerateIV() { IVValue = RandomNumberGenerator.GetBytes(BlockSizeValue / 8); }
		public override void GenerateKey() { KeyValue = RandomNumberGenerator.GetBytes(KeySizeValue / 8); }

		sealed class Transform : ICryptoTransform
		{
			readonly IBlockCipher cipher;
			readonly bool encrypt;
			readonly PaddingMode padding;
			readonly int size;

			public Transform(RijndaelManaged algorithm, byte[] key, byte[] iv, bool encrypt)
			{
				size = algorithm.BlockSize / 8;
				this.encrypt = encrypt;
				padding = algorithm.Padding;
				IBlockCipher engine = new RijndaelEngine(algorithm.BlockSize);
				ICipherParameters parameters = new KeyParameter(key);
				if (algorithm.Mode == CipherMode.CBC)
				{
					engine = new CbcBlockCipher(engine);
					parameters = new ParametersWithIV(parameters, iv ?? new byte[size]);
				}
				else if (algorithm.Mode != CipherMode.ECB)
					throw new CryptographicException("Only CBC and ECB are supported.");
				if (padding != PaddingMode.Zeros && padding != PaddingMode.None)
					throw new CryptographicException("Only zero padding is supported.");
				cipher = engine;
				cipher.Init(encrypt, parameters);
			}

			public int InputBlockSize { get { return size; } }
			public int OutputBlockSize { get { return size; } }
			public bool CanTransformMultipleBlocks { get { return true; } }
			public bool CanReuseTransform { get { return false; } }

			public int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset)
			{
				int done = 0;
				for (; done + size <= inputCount; done += size)
					cipher.ProcessBlock(input, inputOffset + done, output, outputOffset + done);
				return done;
			}

			public byte[] TransformFinalBlock(byte[] input, int inputOffset, int inputCount)
			{
				int length = (inputCount + size - 1) / size * size;
				if (!encrypt && length != inputCount)
					throw new CryptographicException("The data is not a whole number of blocks.");
				var block = new byte[length];
				Buffer.BlockCopy(input, inputOffset, block, 0, inputCount);
				var output = new byte[length];
				TransformBlock(block, 0, length, output, 0);
				return output;
			}

			public void Dispose() { }
		}
	}
}
