/*
 * Drives the ControlRalriBex8250 and ControlRalriBexExar settings panels through the shared test
 * machine: each test selects a port, reads or edits the panel's controls, clicks Update and then
 * reads back the registry values under the port's Device Parameters key. Com3, Com5 and Com6 are
 * those keys, built on the base class's enumeration root. Com5 and Com6 are instances 0 and 1 of
 * one hardware ID, which is what lets the ControlRalriBexExar test see a setting reach a sibling
 * port.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Norrotec.RalriBex.Tests
{
    public class AdvancedSettingsTests : Machine
    {
        private const string Com3 = EnumKey + @"RALRIBEX\ISA_3540\0000\Device Parameters";
        private const string Com5 = EnumKey + @"RALRIBEX_XR\XR17V352\0\Device Parameters";
        private const string Com6 = EnumKey + @"RALRIBEX_XR\XR17V352\1\Device Parameters";

        [Fact]
        public void Settings8250AreShownAndWrittenBack()
        {
            Control settings = Select("COM3");
            Assert.Equal("OX16C950", Find<Label>(settings, "LabelUARTType").Text);
            Assert.Equal("1843200", Find<ComboBox>(settings, "ComboBoxOscillatorFrequency").Text);
            Assert.Equal("64", Find<ComboBox>(settings, "ComboBoxRXTriggerLevel").Text);
            Assert.Equal("16", Find<ComboBox>(settings, "ComboBoxTXTriggerLevel").Text);
            Assert.Equal("RS-232", Find<ComboBox>(settings, "ComboBoxElectricalMode").Text);

            Find<ComboBox>(settings, "ComboBoxOscillatorFrequency").Text = "921600";
            Find<ComboBox>(settings, "ComboBoxRXTriggerLevel").Text = "100";
            Find<ComboBox>(settings, "ComboBoxElectricalMode").Text = "RS-485";
            Click("ButtonUpdate");

            Assert.Equal(921600, Value(Com3, "ClockRate"));
            Assert.Equal(100, Value(Com3, "RxFIFO"));
            // Choosing RS-485 stores SSMode 0 and SS4854W 1; the PortName check shows Update
            // leaves the port's name as COM3.
            Assert.Equal(0, Value(Com3, "SSMode"));
            Assert.Equal(1, Value(Com3, "SS4854W"));
            Assert.Equal("COM3", Value(Com3, "PortName"));
        }

        [Fact]
        public void UnknownUartTypeIsRefused()
        {
            SetValue(Com3, "UARTType", 10, RegistryValueKind.DWord);
            // A UARTType value outside the known set makes the panel's constructor throw a plain
            // Exception, so no panel can be built for COM3 at all.
            Exception refused = Assert.Throws<Exception>(() => new ControlRalriBex8250(FindPort("COM3")));
            Assert.Equal("UART Type unknown!", refused.Message);
        }

        [Fact]
        public void ExarSettingsReachThePortAndItsSiblings()
        {
            Control settings = Select("COM5");
            Assert.Equal("192", Find<ComboBox>(settings, "ComboBoxRXTriggerLevel").Text);
            Find<CheckBox>(settings, "CheckBoxSoftwareSelect").Checked = true;
            // Index 2 of the mode list is the entry that writes RS485 1 and RS232 0, as the
            // asserts below show.
            Find<ComboBox>(settings, "ComboBoxElectricalMode").SelectedIndex = 2;
            Click("ButtonUpdate");

            Assert.Equal(1, Value(Com5, "RS485"));
            Assert.Equal(0, Value(Com5, "RS232"));
            Assert.Equal(192, Value(Com5, "RxFifoTrigger"));
            // SWSelect and DoApply are written to both instances of the device, while the mode
            // stays on COM5 alone, as the null RS485 on COM6 shows.
            foreach (string port in new[] { Com5, Com6 })
            {
                Assert.Equal(1, Value(port, "SWSelect"));
                Assert.Equal(1, Value(port, "DoApply"));
            }
            Assert.Null(Value(Com6, "RS485"));

            // An RS-422/485-only port lists Tri-State first, which stores no mode.
            SetValue(Com6, "Mod422485Only", 1, RegistryValueKind.DWord);
            // COM6 is selected again so its panel is rebuilt from the new Mod422485Only value.
            settings = Select("COM6");
            Assert.Equal("Tri-State", Find<ComboBox>(settings, "ComboBoxElectricalMode").Text);
            Click("ButtonUpdate");
            // Updating with Tri-State clears both RS232 and RS422 to 0.
            Assert.Equal(0, Value(Com6, "RS232"));
            Assert.Equal(0, Value(Com6, "RS422"));
        }
    }
}
