/*
 * Checks the USB port panel for COM7: its baud-rate alias table, kept as the ConfigData binary
 * value under Device Parameters, and its electrical-mode byte in the device's UserArea value. A
 * test sets registry values, selects COM7 to build ControlRalriBexUsb, edits text boxes and the
 * mode list, clicks Update and reads back what was written. Selecting COM1 in between makes COM7's
 * panel be rebuilt from the registry.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Norrotec.RalriBex.Tests
{
    public class UsbSettingsTests : Machine
    {
        private const string Com7 = EnumKey + @"FTDIBUS\VID_0C52+PID_A009+RB0001A\0000\Device Parameters";
        private const string Com7Device = @"HARDWARE\FTD2XX\0";

        [Fact]
        public void UsbSettingsAreShownAndWrittenBack()
        {
            Control settings = Select("COM7");
            Assert.Equal("FT232R", Find<Label>(settings, "LabelUARTType").Text);
            Assert.Equal("128 RX / 256 TX", Find<Label>(settings, "LabelFIFOSize").Text);
            Assert.Equal("300", Find<TextBox>(settings, "TextBox300").Text);
            Assert.Equal("9600", Find<TextBox>(settings, "TextBox9600").Text);
            Assert.Equal("RS-232", Find<ComboBox>(settings, "ComboBoxElectricalMode").Text);

            Find<TextBox>(settings, "TextBox300").Text = "600";
            Find<ComboBox>(settings, "ComboBoxElectricalMode").Text = "RS-485 2-wire";
            Find<CheckBox>(settings, "CheckBoxSSTermination").Checked = true;
            Click("ButtonUpdate");

            byte[] aliases = (byte[])Value(Com7, "ConfigData");
            // Bytes 4 and 5 are entry 0, the 300 alias, little-endian: 0x1388 is 5000, half the
            // 10000 that gives 300, so 600 was stored.
            Assert.Equal(new byte[] { 0x88, 0x13 }, new[] { aliases[4], aliases[5] });
            // Auto RTS, echo on, termination and half duplex on an RS-485 interface.
            Assert.Equal(0x3C, ((byte[])Value(Com7Device, "UserArea"))[10]);

            // COM1 is selected first so COM7's panel is made anew and the values below come from
            // the registry, not from the edited controls.
            Select("COM1");
            settings = Select("COM7");
            Assert.Equal("600", Find<TextBox>(settings, "TextBox300").Text);
            Assert.Equal("RS-485 2-wire", Find<ComboBox>(settings, "ComboBoxElectricalMode").Text);
            Assert.True(Find<CheckBox>(settings, "CheckBoxSSTermination").Checked);
        }

        [Fact]
        public void AliasTableRules()
        {
            // A formulaic (0x11) table: 4-byte entries, fraction codes 1 = 0.5, 2 = 0.25.
            byte[] table = new byte[4 + 13 * 4];
            // Byte 0 marks the formulaic format and bytes 2 and 3 are the header cleared below;
            // entry i starts at 4 + 4 * i, entry 0 being 300 and entry 5 being 9600.
            table[0] = 0x11; table[2] = 0x3F; table[3] = 0x3F;
            BitConverter.GetBytes(10000).CopyTo(table, 4);              // 300
            // 312 with fraction code 1 from bit 14 up is a divisor of 312.5; since 10000 gives
            // 300, 300 * 10000 / 312.5 = 9600.
            BitConverter.GetBytes(312 | (1 << 14)).CopyTo(table, 4 + 5 * 4); // 9600
            SetValue(Com7, "ConfigData", table, RegistryValueKind.Binary);

            Control settings = Select("COM7");
            Assert.Equal("9600", Find<TextBox>(settings, "TextBox9600").Text);
            // Entry 6 is all zeros, which shows as a blank box.
            Assert.Equal("", Find<TextBox>(settings, "TextBox19200").Text);
            Find<TextBox>(settings, "TextBox19200").Text = "19200";
            Find<TextBox>(settings, "TextBox300").Text = "100"; // divisor 30000 does not fit: refused
            Click("ButtonUpdate");

            byte[] written = (byte[])Value(Com7, "ConfigData");
            // 19200 lands in entry 6 as 300 * 10000 / 19200 = 156.25: whole part 156 and fraction
            // code 2.
            Assert.Equal(156 | (2 << 14), BitConverter.ToInt32(written, 4 + 6 * 4));
            // The refused 100 leaves entry 0 at its old 10000, since 30000 needs more bits than
            // lie below the fraction code at bit 14.
            Assert.Equal(10000, BitConverter.ToInt32(written, 4));

            // A table whose header is not FTDI's shows no rates.
            table[2] = 0;
            SetValue(Com7, "ConfigData", table, RegistryValueKind.Binary);
            Select("COM1");
            Assert.Equal("", Find<TextBox>(Select("COM7"), "TextBox9600").Text);

            // A table one entry short: the missing 921600 entry shows blank.
            table[2] = 0x3F;
            Array.Resize(ref table, 4 + 12 * 4);
            SetValue(Com7, "ConfigData", table, RegistryValueKind.Binary);
            settings = new ControlRalriBexUsb(FindPort("COM7"));
            Assert.Equal("9600", Find<TextBox>(settings, "TextBox9600").Text);
            // With 12 entries the table ends before entry 12, so the 921600 box is blank while
            // 9600 still reads.
            Assert.Equal("", Find<TextBox>(settings, "TextBox921600").Text);
        }
    }
}
