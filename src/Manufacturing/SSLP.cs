using System.Collections;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Norrotec.Manufacturing
{
	/// <summary>
	/// Package file layout: an "SSLPv1" line, "name: value" header lines, an "SSLP-END" line, then
	/// the raw or AES-encrypted payload bytes.
	/// </summary>
	class Sslp
	{
		static byte[] key = { 
                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                        };
        public enum EncryptionType
        {
            None,
            Aes256
        }

		// Constructors
		public Sslp() { }
		public Sslp(string version, string stamp, string info, string hardware, string encryption, string input)
		{
			Version = version;
			Stamp = stamp;
			Info = info;
			Hardware = hardware;
			InputFile = input;
			try
			{
				// Enum.Parse is case-sensitive, so the text must match a member name such as
				// "Aes256".
				Encryption = (EncryptionType)System.Enum.Parse(typeof(EncryptionType), encryption);
			}
			catch (System.Exception ex)
			{
				throw new System.NotImplementedException("Unsupported encryption type detected.  PROGRAMMING FAULT!", ex);
			}
		}

		// Public properties
		public string Version;
		public string Stamp;
		public string Info;
		public string Hardware;
		public EncryptionType Encryption;
		public string InputFile;
		public byte[] Data;

		// **************** SSLP Creation Tool Functions *************
		/// <summary>
		/// Exports a versioned binary (sslp)
		/// </summary>
		/// <param name="filepath">The output path to write to</param>
		public void SaveToFile(string filepath)
		{
			if (!File.Exists(InputFile))
				throw new FileNotFoundException("Input file does not exist!");

			using (var sw = new StreamWriter(filepath, false))		// Create (overwrite)
			{
				// The format is CRLF on every platform: LoadFromFile counts 2 bytes per line end.
				sw.NewLine = "\r\n";
				// Write out the header
				sw.WriteLine("SSLPv1");		// Not really needed, but added for future replacement
				sw.WriteLine("version: " + Version);
				sw.WriteLine("stamp: " + Stamp);
				sw.WriteLine("info: " + Info);
				sw.WriteLine("hardware: " + Hardware);
				// ToString writes the exact member name, which LoadFromFile parses back.
				sw.WriteLine("encryption: " + Encryption.ToString());
				sw.WriteLine("SSLP-END");
				// The header must be flushed before the BinaryWriter writes to the same base
				// stream, or the payload would land ahead of the buffered header text.
				sw.Flush();

				// Process our file into binary after the header
				Data = File.ReadAllBytes(InputFile);
				switch (Encryption)
				{
					case EncryptionType.None:
						break;
					case EncryptionType.Aes256:
						EncryptAes();
						break;
				}

				// Write out the binary to the stream
				var bw = new BinaryWriter(sw.BaseStream);
				bw.Write(Data);
				bw.Flush();
				sw.Close();
			}
		}

		/// <summary>
		/// Encrypts the data array.
		/// </summary>
		private void EncryptAes()
		{
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = key;
                aesAlg.GenerateIV();
                RijndaelManaged _aesAlg = new RijndaelManaged();
                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = _aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                // Create the streams used for encryption.
                MemoryStream msEncrypt = new MemoryStream();
                // The IV is written in clear ahead of the ciphertext. DecryptAes reads it back
                // from the first BlockSize/8 bytes, which is 16 for AES.
                msEncrypt.Write(aesAlg.IV, 0, aesAlg.IV.Length);
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    csEncrypt.Write(Data, 0, Data.Length);
                }
                Data = msEncrypt.ToArray();
            }
		}
		#region AES DECRYPT
		/// <summary>
		/// Decrypts the data array.
		/// </summary>
		private void DecryptAes()
		{
			using (Aes aesAlg = Aes.Create())
			{
				// Extract IV from data array
				byte[] _iv = new byte[aesAlg.BlockSize / 8];
				System.Buffer.BlockCopy(Data, 0, _iv, 0, _iv.Length);

				aesAlg.Key = key;
				aesAlg.IV = _iv;
                RijndaelManaged _aesAlg = new RijndaelManaged();
                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = _aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
				// Create the streams used for decryption.
				MemoryStream msDecrypt = new MemoryStream();
				using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
				{
					// Only the bytes after the IV are ciphertext.
					csDecrypt.Write(Data, aesAlg.IV.Length, Data.Length - aesAlg.IV.Length);
				}
				Data = msDecrypt.ToArray();
			}
		}
		#endregion
		// **************** SSLP Loader Functions ********************
		/// <summary>
		/// Loads the SSLP into the class structure.
		/// </summary>
		/// <param name="filepath"></param>
		public void LoadFromFile(string filepath)
		{
			if (!File.Exists(filepath))
				throw new FileNotFoundException("File does not exist.");

			using (var sr = new StreamReader(filepath))
			{
				int pos = 0;
				ArrayList input = new ArrayList();

				// Check the header
				if (!sr.ReadLine().Equals("SSLPv1"))
					throw new FileLoadException("Not an SSLPv1 file!");
				// The offsets count the header's bytes in the reader's encoding and CRLF line ends:
				// "SSLPv1" plus CRLF is 8 bytes.
				pos += 8;       // Inc past version

				// Parse the header
				while (true)
				{
					if (sr.EndOfStream)
						throw new FileLoadException("SSLP end of header not detected... corrupt?");
					var line = sr.ReadLine();
					if (line.Equals("SSLP-END"))			// Was the end of the header
					{
						// "SSLP-END" plus CRLF is 10 bytes.
						pos += 10;
						break;
					}
					input.Add(line);
					// Each header line adds its length in bytes plus 2 for CRLF. For example,
					// "stamp: abc" adds 12.
					pos += sr.CurrentEncoding.GetByteCount(line) + 2;
				}

				// Process
				foreach (string entry in input)
				{
					if (entry.StartsWith("version: "))
						Version = entry.Substring(entry.IndexOf(" ") + 1);
					if (entry.StartsWith("stamp: "))
						Stamp = entry.Substring(entry.IndexOf(" ") + 1);
					if (entry.StartsWith("info: "))
						Info = entry.Substring(entry.IndexOf(" ") + 1);
					if (entry.StartsWith("hardware: "))
						Hardware = entry.Substring(entry.IndexOf(" ") + 1);
					if (entry.StartsWith("encryption: "))
					{
						var temp = entry.Substring(entry.IndexOf(" ") + 1);
						try	{ Encryption = (EncryptionType)System.Enum.Parse(typeof(EncryptionType), temp); }
						catch (System.Exception ex) { throw new FileLoadException("Encryption value not valid... corrupt?", ex); }
					}
				}

				// Read the data portion
				var _stream = sr.BaseStream;
				// StreamReader reads ahead into its buffer, so the base stream position must be
				// reset to the computed header end before reading the payload.
				_stream.Position = pos;
				var br = new BinaryReader(_stream);
				// The payload is everything from the header end to the end of the file.
				Data = br.ReadBytes((int)(_stream.Length - _stream.Position));

				// Decrypt if somethin legit
				switch (Encryption)
				{
					case EncryptionType.None:
						break;
					case EncryptionType.Aes256:
						DecryptAes();
						break;
				}
			}
		}
	}
}
