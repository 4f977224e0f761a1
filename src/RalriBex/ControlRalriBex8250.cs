/*
 * Reads one serial port's settings from its device hardware registry key, shows them in the
 * designer's controls, and writes the edited values back. The constructor calls GetSettings to
 * fill the m_settings snapshot, then LoadControl fills the lists and labels from it and enables
 * only the controls that suit the UART type and card type. SaveControl builds a new SerialSettings
 * from the control state, carrying the identifying fields over from m_settings, and hands it to
 * SetSettings. Each static method opens its own SetupDi over the COM port class and finds the
 * device by the port's InstanceId.
 */
using System;
using System.Windows.Forms;

using Norrotec.IO.Ports;
using Norrotec.Interop;

namespace Norrotec.RalriBex
{
  public partial class ControlRalriBex8250 : UserControl, IAdvancedSettings
  {
    #region Structures
    /// <summary>
    /// Snapshot of one port's settings. port, isPcmcia, isSoftwareSelectable and uartType identify
    /// the hardware and are copied unchanged by SaveControl; the other fields mirror registry
    /// values or the user's edits.
    /// </summary>
    private struct SerialSettings
    {
      /// <summary>
      /// Its InstanceId is how both GetSettings and SetSettings find the device index in SetupDi.
      /// </summary>
      public Port port;
      /// <summary>
      /// Taken from substrings of the port Identifier, not from the registry. They decide whether
      /// the electrical mode controls are filled and whether their registry values are read and
      /// written.
      /// </summary>
      public bool isPcmcia, isSoftwareSelectable;

      /// <summary>
      /// Cast straight from the UARTType dword. A missing value or one outside the enum makes
      /// LoadControl throw.
      /// </summary>
      public UartType uartType;
      /// <summary>
      /// In Hz. It is 1843200 when the registry has no ClockRate value.
      /// </summary>
      public uint oscillatorFrequency;
      public bool suppressModemControlInterrupts, isFifoEnabled;
      public uint txFifoTriggerLevel, rxFifoTriggerLevel;
      public bool isSWRtsAutoEnable;
      /// <summary>
      /// Stored inverted under the Echo key: a stored true means echo is on.
      /// </summary>
      public bool isSWEchoSuppress;
      //-16950 specific
      public bool is485AutoEnable, isIsochronous, is9bit;
      //- PCMCIA/Software-Selectable specific
      public bool is232, is422, is485;
      /// <summary>
      /// Stored inverted under SSEcho for software-selectable cards, but as is under PCNOECHO for
      /// PCMCIA cards.
      /// </summary>
      public bool isHWEchoSuppress;
      public bool isTerminated;
    }

    /// <summary>
    /// The registry dword is cast to this enum, so declaration order fixes the mapping: Uart8250 is
    /// 0 and UartUnknown is 10. Reordering the members would change which UART a stored number
    /// means.
    /// </summary>
    private enum UartType : uint
    {
      Uart8250, Uart16450, Uart16550, Uart16650,
      Uart16654, Uart16750, Uart16850, Uart16854,
      Uart16950, Uart16954, UartUnknown
    }
    #endregion

    #region Registry Keys
    /// <summary>
    /// Value names under the device's hardware registry key. GetSettings and SetSettings use the
    /// same constants, so a rename changes both the read and the write.
    /// </summary>
    private const string RS485_16950_KEY = "16950_RS485",
                         NINE_BIT_PROTOCOL_KEY = "9BitMode",
                         AUTO_RTS_KEY = "AutoRTS",
                         ISOCHRONOUS_KEY = "Isochronous",
                         FIFO_ENABLED_KEY = "ForceFIFOEnable",
                         OSCILLATOR_KEY = "ClockRate",
                         PCMCIA_RS485_ECHO_KEY = "PCNOECHO",
                         RX_FIFO_KEY = "RxFIFO", TX_FIFO_KEY = "TxFIFO",
                         RS485_ECHO_KEY = "Echo",
                         RS422_ENABLED_KEY = "PC422",
                         UART_TYPE_KEY = "UARTType",
                         SUPPRESS_MDM_CTRL_KEY = "MdmControlSuppress";

    //Software Selectable Registry Keys
    private const string SS_MODE_KEY = "SSMode", SS_TERMINATION_KEY = "SSTermination",
                         SS_422_KEY = "SS422", SS_ECHO_KEY = "SSEcho", SS_485_4W_KEY = "SS4854W";
    #endregion

    #region Fields
    /// <summary>
    /// Set once, in the constructor. SaveControl reads it but does not assign it, so after a save
    /// it still holds the values loaded at construction.
    /// </summary>
    private SerialSettings m_settings;
    #endregion

    #region Constructors
    /// <param name="port">The port associated with this
    /// control.</param>
    public ControlRalriBex8250(Port port)
    {
      // Must come first, because LoadControl fills and enables the controls created here.
      InitializeComponent();

      // An unrecognised UART type does not fail here; it throws from LoadControl, so the
      // constructor throws.
      m_settings = GetSettings(port);
      LoadControl();
    }
    #endregion

    /// <summary>
    /// Only digits and Backspace get through. Text that still fails to parse as a uint, such as an
    /// empty box, is handled by SaveControl keeping the loaded frequency.
    /// </summary>
    private void ComboBoxOscillatorFrequency_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back)
        e.Handled = true;
    }

    /// <summary>
    /// Expects the empty, disabled controls that InitializeComponent creates, because it appends
    /// list items with Items.Add. The UART type fixes the labels and the trigger level lists; the
    /// later steps check and enable the shared boxes.
    /// </summary>
    public void LoadControl()
    {
      switch (m_settings.uartType)
      {
        #region 8250
        // No trigger level items are added for 8250 or 16450, so both combo boxes stay empty and
        // disabled.
        case UartType.Uart8250:
          LabelUARTType.Text = "8250";
          LabelFIFOSize.Text = "1";
          break;
        #endregion
        #region 16450
        case UartType.Uart16450:
          LabelUARTType.Text = "16450";
          LabelFIFOSize.Text = "1";
          break;
        #endregion
        #region 16550
        // Only the RX list is filled, so the TX combo box stays empty and disabled for this UART.
        case UartType.Uart16550:
          LabelUARTType.Text = "16550A";
          LabelFIFOSize.Text = "16";

          ComboBoxRXTriggerLevel.Items.Add(1);
          ComboBoxRXTriggerLevel.Items.Add(4);
          ComboBoxRXTriggerLevel.Items.Add(8);
          ComboBoxRXTriggerLevel.Items.Add(14);

          break;
        #endregion
        #region 16650
        case UartType.Uart16650:
          LabelUARTType.Text = "ST16650";
          LabelFIFOSize.Text = "32";

          ComboBoxRXTriggerLevel.Items.Add(8);
          ComboBoxRXTriggerLevel.Items.Add(16);
          ComboBoxRXTriggerLevel.Items.Add(24);
          ComboBoxRXTriggerLevel.Items.Add(28);

          ComboBoxTXTriggerLevel.Items.Add(8);
          ComboBoxTXTriggerLevel.Items.Add(16);
          ComboBoxTXTriggerLevel.Items.Add(24);
          ComboBoxTXTriggerLevel.Items.Add(30);
          break;
        #endregion
        #region 16654
        case UartType.Uart16654:
          LabelUARTType.Text = "ST16654";
          LabelFIFOSize.Text = "64";

          ComboBoxRXTriggerLevel.Items.Add(8);
          ComboBoxRXTriggerLevel.Items.Add(16);
          ComboBoxRXTriggerLevel.Items.Add(56);
          ComboBoxRXTriggerLevel.Items.Add(60);

          ComboBoxTXTriggerLevel.Items.Add(8);
          ComboBoxTXTriggerLevel.Items.Add(16);
          ComboBoxTXTriggerLevel.Items.Add(32);
          ComboBoxTXTriggerLevel.Items.Add(56);
          break;
        #endregion
        #region 16750
        case UartType.Uart16750:
          LabelUARTType.Text = "TI16750";
          LabelFIFOSize.Text = "64";

          ComboBoxRXTriggerLevel.Items.Add(1);
          ComboBoxRXTriggerLevel.Items.Add(16);
          ComboBoxRXTriggerLevel.Items.Add(32);
          ComboBoxRXTriggerLevel.Items.Add(56);
          break;
        #endregion
        #region 16850/16854
        case UartType.Uart16850:
        case UartType.Uart16854:
          LabelUARTType.Text = "XR16850";
          LabelFIFOSize.Text = "128";

          // Every level from 1 to 128 is offered for both directions.
          for (int i = 1; i <= 128; i++)
          {
            ComboBoxRXTriggerLevel.Items.Add(i);
            ComboBoxTXTriggerLevel.Items.Add(i);
          }
          break;
        #endregion
        #region 16950/16954
        case UartType.Uart16950:
        case UartType.Uart16954:
          LabelUARTType.Text = "OX16C950";
          LabelFIFOSize.Text = "128";

          // Every level from 1 to 127 is offered for both directions.
          for (int i = 1; i <= 127; i++)
          {
            ComboBoxRXTriggerLevel.Items.Add(i);
            ComboBoxTXTriggerLevel.Items.Add(i);
          }
          break;
        #endregion
        // UartUnknown, the default when UARTType is missing, ends here, as does any number outside
        // the enum.
        default:
          throw new Exception("UART Type unknown!");
      }

      //Set up rest of controls
      ComboBoxOscillatorFrequency.Text = m_settings.oscillatorFrequency.ToString();
      // The designer leaves this box in DropDown style, so a frequency that is not in the list can
      // be typed.
      ComboBoxOscillatorFrequency.Enabled = true;
      CheckBoxFIFOEnable.Checked = m_settings.isFifoEnabled;
      CheckBoxFIFOEnable.Enabled = true;
      //enable FIFO control boxes and select appropriate indices
      if (m_settings.isFifoEnabled)
      {
        // This guard matters. GetIndexOf returns 0 for an empty list, and Items[0] would then
        // throw.
        if (ComboBoxRXTriggerLevel.Items.Count != 0)
        {
          ComboBoxRXTriggerLevel.Enabled = true;
          // Example: the default level is 65. The 16550 list is 1, 4, 8, 14, so 65 is not found;
          // the median index 4/2 = 2 is used and "8" is shown. On an XR16850, 65 is found at index
          // 64.
          int idx = GetIndexOf(ComboBoxRXTriggerLevel, m_settings.rxFifoTriggerLevel);
          ComboBoxRXTriggerLevel.Text = ComboBoxRXTriggerLevel.Items[idx].ToString();
        }
        if (ComboBoxTXTriggerLevel.Items.Count != 0)
        {
          ComboBoxTXTriggerLevel.Enabled = true;
          int idx = GetIndexOf(ComboBoxTXTriggerLevel, m_settings.txFifoTriggerLevel);
          ComboBoxTXTriggerLevel.Text = ComboBoxTXTriggerLevel.Items[idx].ToString();
        }
      }
      // These three boxes are enabled for every known UART type.
      CheckBoxSuppressModemControlIRQs.Checked = m_settings.suppressModemControlInterrupts;
      CheckBoxSuppressModemControlIRQs.Enabled = true;
      CheckBoxAutoRTS.Checked = m_settings.isSWRtsAutoEnable;
      CheckBoxAutoRTS.Enabled = true;
      CheckBoxEchoOff.Checked = m_settings.isSWEchoSuppress;
      CheckBoxEchoOff.Enabled = true;

      //16C950-only control
      if (m_settings.uartType == ControlRalriBex8250.UartType.Uart16950 ||
          m_settings.uartType == ControlRalriBex8250.UartType.Uart16954)
      {
        // Only reached for the 16C950 and 16954. For other types these boxes stay unchecked and
        // disabled, and SaveControl writes their unchecked state.
        CheckBoxIsochronous.Checked = m_settings.isIsochronous;
        CheckBoxIsochronous.Enabled = true;
        CheckBox9Bit.Checked = m_settings.is9bit;
        CheckBox9Bit.Enabled = true;
        CheckBoxAuto485Enable.Checked = m_settings.is485AutoEnable;
        CheckBoxAuto485Enable.Enabled = true;
      }

      //either of these card types have selectable termination for RS-422
      //+ RS-485 4-wire mode
      //Also PCMCIA gets "Echo Suppression" 
      if (m_settings.isPcmcia || m_settings.isSoftwareSelectable)
      {
        // RS-232 is offered only on software-selectable cards; PCMCIA cards offer only RS-422 and
        // RS-485.
        if(m_settings.isSoftwareSelectable)
          ComboBoxElectricalMode.Items.Add("RS-232");
        ComboBoxElectricalMode.Items.Add("RS-422");
        ComboBoxElectricalMode.Items.Add("RS-485");
        ComboBoxElectricalMode.Enabled = true;

        // Checked in the order 232, 422, 485, so the first true flag wins. If none is true, Text
        // stays empty and SaveControl sets no mode flag.
        if (m_settings.is232 && m_settings.isSoftwareSelectable)
          ComboBoxElectricalMode.Text = "RS-232";
        else if (m_settings.is422)
          ComboBoxElectricalMode.Text = "RS-422";
        else if (m_settings.is485)
          ComboBoxElectricalMode.Text = "RS-485";

        CheckBoxSSEchoOff.Checked = m_settings.isHWEchoSuppress;
        CheckBoxSSEchoOff.Enabled = true;
        CheckBoxSSTermination.Checked = m_settings.isTerminated;
        CheckBoxSSTermination.Enabled = true;
      }
    }

    public void SaveControl()
    {
      // A new struct, so every flag starts false. The mode switch below sets at most one of is232,
      // is422 and is485.
      SerialSettings copy = new SerialSettings();
      copy.port = m_settings.port;
      copy.isPcmcia = m_settings.isPcmcia;
      copy.isSoftwareSelectable = m_settings.isSoftwareSelectable;
      copy.uartType = m_settings.uartType;

      // Keeps the loaded frequency when the typed text is empty or overflows a uint.
      if (!UInt32.TryParse(ComboBoxOscillatorFrequency.Text, out copy.oscillatorFrequency))
        copy.oscillatorFrequency = m_settings.oscillatorFrequency;
      copy.isFifoEnabled = CheckBoxFIFOEnable.Checked;
      //save FIFO trigger levels
      if (copy.isFifoEnabled)
      {
        // Text is empty when the list was never filled or nothing is selected. The level then
        // keeps the zero from the new struct, as both levels do when FIFO is unchecked.
        if (ComboBoxRXTriggerLevel.Text != String.Empty)
          copy.rxFifoTriggerLevel = UInt32.Parse(ComboBoxRXTriggerLevel.Text);
        if (ComboBoxTXTriggerLevel.Text != String.Empty)
          copy.txFifoTriggerLevel = UInt32.Parse(ComboBoxTXTriggerLevel.Text);
      }
      //rest of the standard controls
      copy.suppressModemControlInterrupts = CheckBoxSuppressModemControlIRQs.Checked;
      copy.isSWRtsAutoEnable = CheckBoxAutoRTS.Checked;
      copy.isSWEchoSuppress = CheckBoxEchoOff.Checked;
      //and 16950-specific controls
      copy.isIsochronous = CheckBoxIsochronous.Checked;
      copy.is9bit = CheckBox9Bit.Checked;
      copy.is485AutoEnable = CheckBoxAuto485Enable.Checked;
      //RS-232/422/485 for PCMCIA and Software-Selectable
      switch (ComboBoxElectricalMode.Text)
      {
        case "RS-232":
          copy.is232 = true;
          break;
        case "RS-422":
          copy.is422 = true;
          break;
        case "RS-485":
          copy.is485 = true;
          break;
      }
      copy.isHWEchoSuppress = CheckBoxSSEchoOff.Checked;
      copy.isTerminated = CheckBoxSSTermination.Checked;

      //Now write settings to hardware registry
      SetSettings(copy);
    }

    /// <summary>
    /// Each value is read with a default that is used when the registry lacks it. The card specific
    /// blocks run only for the matching Identifier.
    /// </summary>
    private static SerialSettings GetSettings(Port p)
    {
      SetupDi setupClass = new SetupDi(SetupDi.ComPortGuid, false);
      int portIndex = setupClass.GetIndexFromInstanceId(p.InstanceId);

      SerialSettings settings = new SerialSettings();
      #region identifying settings / port hardware characteristics
      settings.port = p;
      // string.Contains compares ordinally, so the match is case-sensitive.
      settings.isPcmcia = p.Identifier.Contains("PCMCIA");
      settings.isSoftwareSelectable = p.Identifier.Contains("ISA_3540");

      settings.uartType =
        (UartType)setupClass.GetDwordHWRegistry(portIndex, UART_TYPE_KEY, (uint)UartType.UartUnknown);
      settings.oscillatorFrequency =
        setupClass.GetDwordHWRegistry(portIndex, OSCILLATOR_KEY, 1843200);
      settings.suppressModemControlInterrupts =
        setupClass.GetBoolHWRegistry(portIndex, SUPPRESS_MDM_CTRL_KEY, false);
      #endregion

      #region fifo stuff
      settings.isFifoEnabled =
        setupClass.GetBoolHWRegistry(portIndex, FIFO_ENABLED_KEY, true);
      // Both levels default to 65. For a UART whose list lacks 65, LoadControl falls back to the
      // median item.
      settings.txFifoTriggerLevel =
        setupClass.GetDwordHWRegistry(portIndex, TX_FIFO_KEY, 65);
      settings.rxFifoTriggerLevel =
        setupClass.GetDwordHWRegistry(portIndex, RX_FIFO_KEY, 65);
      #endregion

      #region 16450/16550 stuff
      // The stored value means echo is on, so the default of true gives isSWEchoSuppress = false.
      settings.isSWEchoSuppress =
        !setupClass.GetBoolHWRegistry(portIndex, RS485_ECHO_KEY, true); //inverse logic
      settings.isSWRtsAutoEnable =
        setupClass.GetBoolHWRegistry(portIndex, AUTO_RTS_KEY, false);
      #endregion

      #region 16C950 stuff
      settings.is9bit =
        setupClass.GetBoolHWRegistry(portIndex, NINE_BIT_PROTOCOL_KEY, false);
      settings.isIsochronous =
        setupClass.GetBoolHWRegistry(portIndex, ISOCHRONOUS_KEY, false);
      settings.is485AutoEnable =
        setupClass.GetBoolHWRegistry(portIndex, RS485_16950_KEY, false);
      #endregion

      #region software-selectable stuff
      // The three mode flags are read independently, so more than one can be true; LoadControl
      // resolves that by its 232, 422, 485 order.
      if (settings.isSoftwareSelectable)
      {
        settings.is232 =
          setupClass.GetBoolHWRegistry(portIndex, SS_MODE_KEY, false);
        settings.is422 = 
          setupClass.GetBoolHWRegistry(portIndex, SS_422_KEY, false);
        settings.is485 = 
          setupClass.GetBoolHWRegistry(portIndex, SS_485_4W_KEY, false);
        settings.isTerminated = 
          setupClass.GetBoolHWRegistry(portIndex, SS_TERMINATION_KEY, false);
        // Inverted: a missing SSEcho value reads as false, which gives isHWEchoSuppress = true.
        settings.isHWEchoSuppress = //inverse logic
          !setupClass.GetBoolHWRegistry(portIndex, SS_ECHO_KEY, false);
      }
      #endregion

      #region pcmcia stuff
      // Runs after the software-selectable block. If an Identifier matched both, these values
      // replace is422, is485 and isHWEchoSuppress.
      if (settings.isPcmcia)
      {
        //get type of RS-422/485
        settings.is422 = setupClass.GetBoolHWRegistry(portIndex, RS422_ENABLED_KEY, false);
        // Exactly one of RS-422 and RS-485 is true for PCMCIA.
        settings.is485 = !settings.is422;
        // Read as is, without the inversion used for SSEcho.
        settings.isHWEchoSuppress =
          setupClass.GetBoolHWRegistry(portIndex, PCMCIA_RS485_ECHO_KEY, true);
      }
      #endregion

      return settings;
    }

    /// <summary>
    /// Writes every common value whatever the UART type. The software-selectable and PCMCIA values
    /// are written only when the flags copied from m_settings say so.
    /// </summary>
    private static void SetSettings(SerialSettings settings)
    {
      SetupDi setupClass = new SetupDi(SetupDi.ComPortGuid, false);
      int portIndex = setupClass.GetIndexFromInstanceId(settings.port.InstanceId);

      #region timing crystal frequency write
      setupClass.SetDwordHWRegistry(portIndex, OSCILLATOR_KEY, settings.oscillatorFrequency);
      #endregion

      #region modem control interrupt suppression
      setupClass.SetBoolHWRegistry(portIndex, SUPPRESS_MDM_CTRL_KEY, settings.suppressModemControlInterrupts);
      #endregion

      #region fifo stuff
      setupClass.SetBoolHWRegistry(portIndex, FIFO_ENABLED_KEY, settings.isFifoEnabled);
      setupClass.SetDwordHWRegistry(portIndex, TX_FIFO_KEY, settings.txFifoTriggerLevel);
      setupClass.SetDwordHWRegistry(portIndex, RX_FIFO_KEY, settings.rxFifoTriggerLevel);
      #endregion

      #region 16450/16550 stuff
      // The inverse of the read in GetSettings, so a load and save round trip keeps the stored value.
      setupClass.SetBoolHWRegistry(portIndex, RS485_ECHO_KEY, !settings.isSWEchoSuppress);
      setupClass.SetBoolHWRegistry(portIndex, AUTO_RTS_KEY, settings.isSWRtsAutoEnable);
      #endregion

      #region 16C950 stuff
      setupClass.SetBoolHWRegistry(portIndex, NINE_BIT_PROTOCOL_KEY, settings.is9bit);
      setupClass.SetBoolHWRegistry(portIndex, ISOCHRONOUS_KEY, settings.isIsochronous);
      setupClass.SetBoolHWRegistry(portIndex, RS485_16950_KEY, settings.is485AutoEnable);
      #endregion

      #region software-selectable stuff
      if (settings.isSoftwareSelectable)
      {
        setupClass.SetBoolHWRegistry(portIndex, SS_MODE_KEY, settings.is232);
        setupClass.SetBoolHWRegistry(portIndex, SS_422_KEY, settings.is422);
        setupClass.SetBoolHWRegistry(portIndex, SS_485_4W_KEY, settings.is485);
        setupClass.SetBoolHWRegistry(portIndex, SS_TERMINATION_KEY, settings.isTerminated);
        // The inverse of the read in GetSettings.
        setupClass.SetBoolHWRegistry(portIndex, SS_ECHO_KEY, !settings.isHWEchoSuppress);
      }
      #endregion

      #region pcmcia stuff
      if (settings.isPcmcia)
      {
        // Only PC422 is written. GetSettings rebuilds is485 as its negation, so choosing RS-485 is
        // stored as false.
        setupClass.SetBoolHWRegistry(portIndex, RS422_ENABLED_KEY, settings.is422);
        // Not inverted, matching the direct read in GetSettings.
        setupClass.SetBoolHWRegistry(portIndex, PCMCIA_RS485_ECHO_KEY, settings.isHWEchoSuppress);
      }
      #endregion
    }

    /// <summary>
    /// Searches the items one by one and compares each with Convert.ToUInt32. When the value is
    /// absent it returns Count/2, which is 0 for an empty list, so callers check Count before
    /// indexing.
    /// </summary>
    private static int GetIndexOf(ComboBox cb, uint value)
    {
      for (int i = 0; i < cb.Items.Count; i++)
        if (Convert.ToUInt32(cb.Items[i]) == value)
          return i;
      //if for some reason not found, return the median index
      return cb.Items.Count / 2;
    }
  }
}
