/*
 * Tests that the request form follows its configuration file and that the key usage control
 * encodes the selected bits. The constructor resets the cards before each test. FormWith edits the
 * personal configuration, saves it to a temporary file and opens a form for the personal card's
 * first key slot.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using libASN1std;
using libPersonal;
using libSmartCard;
using libSmartCard.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The request form's rules: its configuration and the key usage it encodes.
    /// </summary>
    public class RequestRulesTests
    {
        public RequestRulesTests()
        {
            // xUnit builds a new instance for every test, so this reset runs before each one.
            Cards.Fresh();
        }

        /// <summary>
        /// The edit goes to an in-memory copy saved to a new temp file, so ucPersonal.ConfigFile
        /// itself is never changed.
        /// </summary>
        private static frmRequest FormWith(Action<XmlDocument> change)
        {
            XmlDocument config = new XmlDocument();
            config.Load(ucPersonal.ConfigFile);
            change(config);
            string file = Path.GetTempFileName();
            config.Save(file);
            SmartCard card = new SmartCard(Cards.Personal);
            return new frmRequest(card, new KeyInfo(card.KeySlots[0]), file, true, new mlPersonal(Languages.German));
        }

        [Fact]
        public void ConfigOfferingOnlyDerFixesThatFormat()
        {
            // With the PEM row gone, DER is the only format left: the format panel must be dropped
            // and rbDER checked.
            using (frmRequest form = FormWith(c => c.DocumentElement.RemoveChild(c.SelectSingleNode("//OutputFormat[type='PEM']"))))
            {
                Assert.False(form.Controls.Contains(form.Field<System.Windows.Forms.Panel>("pOutputFormat")));
                Assert.True(form.Field<System.Windows.Forms.RadioButton>("rbDER").Checked);
            }
        }

        [Fact]
        public void ConfigRowWithoutARequiredColumnIsRejected()
        {
            // Removing the displayed column from the Name row makes the form constructor throw
            // this German message.
            Exception e = Assert.ThrowsAny<Exception>(() => FormWith(c => c.SelectSingleNode("//Name").RemoveChild(c.SelectSingleNode("//Name/displayed"))));
            Assert.Equal("Name Konfiguration fehlerhaft !", e.Message);
        }

        [Fact]
        public void KeyUsageEncodesUpToTheHighestSelectedBitIncludingHiddenOnes()
        {
            KeyUsageAttribute[] usages =
            {
                new KeyUsageAttribute("0", "digitalSignature", "DS", "true", "true"),
                new KeyUsageAttribute("5", "keyCertSign", "CS", "true", "false"),
                new KeyUsageAttribute("2", "keyEncipherment", "KE", "false", "true")
            };
            ucKeyUsage control = new ucKeyUsage();
            control.setData(usages);
            // Bits 0 and 5 are set, giving 0x80|0x04 = 0x84. The highest bit is 5, which leaves 2
            // unused bits. That yields BIT STRING 03 02 02 84 inside OCTET STRING 04 04.
            Assert.Equal(new byte[] { 0x04, 0x04, 0x03, 0x02, 0x02, 0x84 }, control.asASN1.asArray.Skip(10).ToArray());
            // The same items passed as plain objects produce no encoding.
            control.setData(usages.Cast<object>().ToArray());
            Assert.Null(control.asASN1);
        }
    }
}
