/*
 * Round-trips packages through Sslp's SaveToFile and LoadFromFile in a per-test temp folder, and
 * gives the programming tests SavePackage. A package is built from a payload file on disk, so
 * SavePackage writes the payload beside the target, saves, then deletes it. Header fields and
 * payload must come back unchanged for both encryption modes, and malformed or missing files must
 * be refused with typed exceptions.
 */
using System;
using System.IO;
using Norrotec.Manufacturing;
using Xunit;

namespace Norrotec.RalriBex.Tests
{
    public class SslpTests : IDisposable
    {
        /// <summary>
        /// A GUID name keeps separate runs from sharing a folder; Dispose deletes it with its
        /// contents.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "sslp-" + Guid.NewGuid().ToString("N"));

        public SslpTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Saves a package of the given payload with SaveToFile.
        /// </summary>
        internal static void SavePackage(string package, byte[] payload, string encryption)
        {
            string input = package + ".payload";
            File.WriteAllBytes(input, payload);
            // The Info text carries a non-ASCII letter, so the round trip also checks that text
            // survives encoding.
            new Sslp("1.2", "2026-12-14", "test build für 9212", "9212", encryption, input).SaveToFile(package);
            File.Delete(input);
        }

        [Theory]
        [InlineData("None")]
        [InlineData("Aes256")]
        public void SavedPackageLoadsBackByteForByte(string encryption)
        {
            byte[] payload = new byte[1000];
            new Random(7).NextBytes(payload);
            string package = Path.Combine(m_dir, "package.sslp");
            SavePackage(package, payload, encryption);
            Sslp loaded = new Sslp();
            loaded.LoadFromFile(package);

            Assert.Equal("1.2", loaded.Version);
            Assert.Equal("2026-12-14", loaded.Stamp);
            Assert.Equal("test build für 9212", loaded.Info);
            Assert.Equal("9212", loaded.Hardware);
            Assert.Equal(encryption, loaded.Encryption.ToString());
            Assert.Equal(payload, loaded.Data);
        }

        [Fact]
        public void MalformedAndMissingFilesAreRefused()
        {
            string noHeader = Path.Combine(m_dir, "noheader.sslp");
            // The first line here differs from the SSLPv1 line used below, and LoadFromFile
            // refuses the file with FileLoadException.
            File.WriteAllText(noHeader, "SSLPv2\r\nversion: 1\r\nSSLP-END\r\n");
            Assert.Throws<FileLoadException>(() => new Sslp().LoadFromFile(noHeader));

            string noEnd = Path.Combine(m_dir, "noend.sslp");
            // Text that stops without the SSLP-END line is refused the same way.
            File.WriteAllText(noEnd, "SSLPv1\r\nversion: 1\r\n");
            Assert.Throws<FileLoadException>(() => new Sslp().LoadFromFile(noEnd));

            Sslp missingInput = new Sslp("1", "s", "i", "h", "None", Path.Combine(m_dir, "missing.bin"));
            // The payload file is only needed at save time, so a missing input path fails in
            // SaveToFile, not in the constructor.
            Assert.Throws<FileNotFoundException>(() => missingInput.SaveToFile(Path.Combine(m_dir, "out.sslp")));
        }
    }
}
