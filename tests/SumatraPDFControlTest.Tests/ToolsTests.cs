/*
 * Checks the helpers in Tools and PlainTextReader without a store. Hashes and checks must be
 * deterministic and input-sensitive, AES text must round-trip, hardware codes must be stable, and
 * the plain-text header must be accepted or refused with a message box. The reader takes its input
 * from the static Globals.Filename and leaves its result in Globals.Plaintext, so each reader test
 * sets the file first.
 */
using System;
using System.IO;
using System.Text;
using AssemblyAttributes;
using SumatraPDFControlTest.Utils;
using Xunit;

namespace SumatraPDFControlTest.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void HashesAndChecksAreStableAndTellInputsApart()
        {
            Assert.Equal(Tools.sha256("a"), Tools.sha256("a"));
            Assert.NotEqual(Tools.sha256("a"), Tools.sha256("b"));
            Assert.Equal(Tools.createCheck("1", "2"), Tools.createCheck("1", "2"));
            // Swapping the two arguments changes the check, so their order matters.
            Assert.NotEqual(Tools.createCheck("1", "2"), Tools.createCheck("2", "1"));
        }

        [Fact]
        public void AesRoundTripsAndRefusesEmptyText()
        {
            string key = new string('k', 32), iv = new string('i', 16), text = "[{\"Title\":\"Book\"}]";
            byte[] cipher = Tools.EncryptToBytes(text, key, iv);

            Assert.DoesNotContain("Book", Encoding.UTF8.GetString(cipher));
            Assert.Equal(text, Tools.DecryptToString(cipher, key, iv));
            // Empty text is refused with ArgumentNullException rather than encrypted.
            Assert.Throws<ArgumentNullException>(() => Tools.EncryptToBytes("", key, iv));
        }

        [Fact]
        public void HardwareCodeIsTheSameWhenSetAgainAndInfoNamesTheMachine()
        {
            Tools.SetHardwareCode();
            string first = Globals.Hcode;
            Tools.SetHardwareCode();
            Tools.SetHardwareInfo();

            Assert.False(string.IsNullOrEmpty(first));
            Assert.Equal(first, Globals.Hcode);
            Assert.StartsWith(Environment.MachineName, Globals.Hinfo);
        }

        [Fact]
        public void GoodHeaderIsReadIntoPlaintext()
        {
            // A valid file starts with pooled strings 10315 then 10293, and the whole text, header
            // included, starts Globals.Plaintext.
            string text = StringPool.GetPooledString(10315) + StringPool.GetPooledString(10293) + "body";
            Globals.Filename = Path.GetTempFileName();
            // Encoding.Unicode gives UTF-16 little-endian bytes with no byte-order mark, the form
            // the reader accepts here.
            File.WriteAllBytes(Globals.Filename, Encoding.Unicode.GetBytes(text));

            Assert.True(PlainTextReader.Read_ValidatePlainText());
            Assert.StartsWith(text, Globals.Plaintext);
            File.Delete(Globals.Filename);
        }

        [Fact]
        public void BadHeaderOrMissingFileShowsTheMessageAndFails()
        {
            // Runs on the UI thread because each failure shows a message box, which
            // CloseMessageBoxes catches.
            Ui.Run(() =>
            {
                var boxes = Ui.CloseMessageBoxes();
                Globals.Filename = Path.GetTempFileName();
                // The correct second part after a wrong first part still fails.
                File.WriteAllBytes(Globals.Filename, Encoding.Unicode.GetBytes("bad" + StringPool.GetPooledString(10293)));
                Assert.False(PlainTextReader.Read_ValidatePlainText());
                File.Delete(Globals.Filename);
                Assert.False(PlainTextReader.Read_ValidatePlainText());
                // One box for each failure: the wrong header, then the missing file.
                Assert.Equal(2, boxes.Count);
            });
        }
    }
}
