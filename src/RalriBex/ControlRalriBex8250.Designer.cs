namespace Norrotec.RalriBex
{
  partial class ControlRalriBex8250
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.label6 = new System.Windows.Forms.Label();
      this.CheckBoxEchoOff = new System.Windows.Forms.CheckBox();
      this.CheckBoxAutoRTS = new System.Windows.Forms.CheckBox();
      this.label5 = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.ComboBoxTXTriggerLevel = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.ComboBoxRXTriggerLevel = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.CheckBoxSSTermination = new System.Windows.Forms.CheckBox();
      this.CheckBoxSSEchoOff = new System.Windows.Forms.CheckBox();
      this.groupBox5 = new System.Windows.Forms.GroupBox();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.ComboBoxElectricalMode = new System.Windows.Forms.ComboBox();
      this.LabelFIFOSize = new System.Windows.Forms.Label();
      this.LabelUARTType = new System.Windows.Forms.Label();
      this.CheckBox9Bit = new System.Windows.Forms.CheckBox();
      this.CheckBoxIsochronous = new System.Windows.Forms.CheckBox();
      this.CheckBoxAuto485Enable = new System.Windows.Forms.CheckBox();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.CheckBoxSuppressModemControlIRQs = new System.Windows.Forms.CheckBox();
      this.CheckBoxFIFOEnable = new System.Windows.Forms.CheckBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.ComboBoxOscillatorFrequency = new System.Windows.Forms.ComboBox();
      this.groupBox2.SuspendLayout();
      this.groupBox5.SuspendLayout();
      this.groupBox4.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(97, 29);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(82, 13);
      this.label6.TabIndex = 0;
      this.label6.Text = "Interface Mode:";
      // 
      // CheckBoxEchoOff
      // 
      this.CheckBoxEchoOff.AutoSize = true;
      this.CheckBoxEchoOff.Enabled = false;
      this.CheckBoxEchoOff.Location = new System.Drawing.Point(9, 136);
      this.CheckBoxEchoOff.Name = "CheckBoxEchoOff";
      this.CheckBoxEchoOff.Size = new System.Drawing.Size(157, 17);
      this.CheckBoxEchoOff.TabIndex = 10;
      this.CheckBoxEchoOff.Text = "Software Echo Suppression";
      this.CheckBoxEchoOff.UseVisualStyleBackColor = true;
      // 
      // CheckBoxAutoRTS
      // 
      this.CheckBoxAutoRTS.AutoSize = true;
      this.CheckBoxAutoRTS.Enabled = false;
      this.CheckBoxAutoRTS.Location = new System.Drawing.Point(9, 114);
      this.CheckBoxAutoRTS.Name = "CheckBoxAutoRTS";
      this.CheckBoxAutoRTS.Size = new System.Drawing.Size(118, 17);
      this.CheckBoxAutoRTS.TabIndex = 9;
      this.CheckBoxAutoRTS.Text = "Software Auto RTS";
      this.CheckBoxAutoRTS.UseVisualStyleBackColor = true;
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(9, 70);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(128, 13);
      this.label5.TabIndex = 7;
      this.label5.Text = "Oscillator Frequency [Hz]:";
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.ComboBoxTXTriggerLevel);
      this.groupBox2.Controls.Add(this.label4);
      this.groupBox2.Controls.Add(this.ComboBoxRXTriggerLevel);
      this.groupBox2.Controls.Add(this.label3);
      this.groupBox2.Location = new System.Drawing.Point(278, 32);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(114, 73);
      this.groupBox2.TabIndex = 6;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "FIFO Trigger Level";
      // 
      // ComboBoxTXTriggerLevel
      // 
      this.ComboBoxTXTriggerLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBoxTXTriggerLevel.Enabled = false;
      this.ComboBoxTXTriggerLevel.FormattingEnabled = true;
      this.ComboBoxTXTriggerLevel.Location = new System.Drawing.Point(39, 46);
      this.ComboBoxTXTriggerLevel.Name = "ComboBoxTXTriggerLevel";
      this.ComboBoxTXTriggerLevel.Size = new System.Drawing.Size(65, 21);
      this.ComboBoxTXTriggerLevel.TabIndex = 3;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(8, 49);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(24, 13);
      this.label4.TabIndex = 2;
      this.label4.Text = "TX:";
      // 
      // ComboBoxRXTriggerLevel
      // 
      this.ComboBoxRXTriggerLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBoxRXTriggerLevel.Enabled = false;
      this.ComboBoxRXTriggerLevel.FormattingEnabled = true;
      this.ComboBoxRXTriggerLevel.Location = new System.Drawing.Point(39, 19);
      this.ComboBoxRXTriggerLevel.Name = "ComboBoxRXTriggerLevel";
      this.ComboBoxRXTriggerLevel.Size = new System.Drawing.Size(65, 21);
      this.ComboBoxRXTriggerLevel.TabIndex = 1;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(8, 22);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(25, 13);
      this.label3.TabIndex = 0;
      this.label3.Text = "RX:";
      // 
      // CheckBoxSSTermination
      // 
      this.CheckBoxSSTermination.AutoSize = true;
      this.CheckBoxSSTermination.Enabled = false;
      this.CheckBoxSSTermination.Location = new System.Drawing.Point(81, 42);
      this.CheckBoxSSTermination.Name = "CheckBoxSSTermination";
      this.CheckBoxSSTermination.Size = new System.Drawing.Size(81, 17);
      this.CheckBoxSSTermination.TabIndex = 1;
      this.CheckBoxSSTermination.Text = "Termination";
      this.CheckBoxSSTermination.UseVisualStyleBackColor = true;
      // 
      // CheckBoxSSEchoOff
      // 
      this.CheckBoxSSEchoOff.AutoSize = true;
      this.CheckBoxSSEchoOff.Enabled = false;
      this.CheckBoxSSEchoOff.Location = new System.Drawing.Point(81, 19);
      this.CheckBoxSSEchoOff.Name = "CheckBoxSSEchoOff";
      this.CheckBoxSSEchoOff.Size = new System.Drawing.Size(112, 17);
      this.CheckBoxSSEchoOff.TabIndex = 0;
      this.CheckBoxSSEchoOff.Text = "Echo Suppression";
      this.CheckBoxSSEchoOff.UseVisualStyleBackColor = true;
      // 
      // groupBox5
      // 
      this.groupBox5.Controls.Add(this.CheckBoxSSTermination);
      this.groupBox5.Controls.Add(this.CheckBoxSSEchoOff);
      this.groupBox5.Location = new System.Drawing.Point(69, 53);
      this.groupBox5.Name = "groupBox5";
      this.groupBox5.Size = new System.Drawing.Size(275, 64);
      this.groupBox5.TabIndex = 2;
      this.groupBox5.TabStop = false;
      this.groupBox5.Text = "RS-422/RS-485 Options";
      // 
      // groupBox4
      // 
      this.groupBox4.Controls.Add(this.groupBox5);
      this.groupBox4.Controls.Add(this.ComboBoxElectricalMode);
      this.groupBox4.Controls.Add(this.label6);
      this.groupBox4.Location = new System.Drawing.Point(3, 214);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.Size = new System.Drawing.Size(398, 121);
      this.groupBox4.TabIndex = 5;
      this.groupBox4.TabStop = false;
      this.groupBox4.Text = "Electrical Interface";
      // 
      // ComboBoxElectricalMode
      // 
      this.ComboBoxElectricalMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBoxElectricalMode.Enabled = false;
      this.ComboBoxElectricalMode.FormattingEnabled = true;
      this.ComboBoxElectricalMode.Location = new System.Drawing.Point(185, 26);
      this.ComboBoxElectricalMode.Name = "ComboBoxElectricalMode";
      this.ComboBoxElectricalMode.Size = new System.Drawing.Size(90, 21);
      this.ComboBoxElectricalMode.TabIndex = 1;
      // 
      // LabelFIFOSize
      // 
      this.LabelFIFOSize.AutoSize = true;
      this.LabelFIFOSize.Location = new System.Drawing.Point(82, 48);
      this.LabelFIFOSize.Name = "LabelFIFOSize";
      this.LabelFIFOSize.Size = new System.Drawing.Size(53, 13);
      this.LabelFIFOSize.TabIndex = 5;
      this.LabelFIFOSize.Text = "Unknown";
      // 
      // LabelUARTType
      // 
      this.LabelUARTType.AutoSize = true;
      this.LabelUARTType.Location = new System.Drawing.Point(82, 26);
      this.LabelUARTType.Name = "LabelUARTType";
      this.LabelUARTType.Size = new System.Drawing.Size(53, 13);
      this.LabelUARTType.TabIndex = 4;
      this.LabelUARTType.Text = "Unknown";
      // 
      // CheckBox9Bit
      // 
      this.CheckBox9Bit.AutoSize = true;
      this.CheckBox9Bit.Enabled = false;
      this.CheckBox9Bit.Location = new System.Drawing.Point(286, 20);
      this.CheckBox9Bit.Name = "CheckBox9Bit";
      this.CheckBox9Bit.Size = new System.Drawing.Size(88, 17);
      this.CheckBox9Bit.TabIndex = 12;
      this.CheckBox9Bit.Text = "9-bit Protocol";
      this.CheckBox9Bit.UseVisualStyleBackColor = true;
      // 
      // CheckBoxIsochronous
      // 
      this.CheckBoxIsochronous.AutoSize = true;
      this.CheckBoxIsochronous.Enabled = false;
      this.CheckBoxIsochronous.Location = new System.Drawing.Point(150, 20);
      this.CheckBoxIsochronous.Name = "CheckBoxIsochronous";
      this.CheckBoxIsochronous.Size = new System.Drawing.Size(114, 17);
      this.CheckBoxIsochronous.TabIndex = 11;
      this.CheckBoxIsochronous.Text = "Isochronous Mode";
      this.CheckBoxIsochronous.UseVisualStyleBackColor = true;
      // 
      // CheckBoxAuto485Enable
      // 
      this.CheckBoxAuto485Enable.AutoSize = true;
      this.CheckBoxAuto485Enable.Enabled = false;
      this.CheckBoxAuto485Enable.Location = new System.Drawing.Point(9, 20);
      this.CheckBoxAuto485Enable.Name = "CheckBoxAuto485Enable";
      this.CheckBoxAuto485Enable.Size = new System.Drawing.Size(123, 17);
      this.CheckBoxAuto485Enable.TabIndex = 10;
      this.CheckBoxAuto485Enable.Text = "Auto RS-485 Enable";
      this.CheckBoxAuto485Enable.UseVisualStyleBackColor = true;
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.CheckBox9Bit);
      this.groupBox3.Controls.Add(this.CheckBoxIsochronous);
      this.groupBox3.Controls.Add(this.CheckBoxAuto485Enable);
      this.groupBox3.Location = new System.Drawing.Point(3, 167);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(398, 41);
      this.groupBox3.TabIndex = 4;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "16C950 Options";
      // 
      // CheckBoxSuppressModemControlIRQs
      // 
      this.CheckBoxSuppressModemControlIRQs.AutoSize = true;
      this.CheckBoxSuppressModemControlIRQs.Enabled = false;
      this.CheckBoxSuppressModemControlIRQs.Location = new System.Drawing.Point(9, 92);
      this.CheckBoxSuppressModemControlIRQs.Name = "CheckBoxSuppressModemControlIRQs";
      this.CheckBoxSuppressModemControlIRQs.Size = new System.Drawing.Size(191, 17);
      this.CheckBoxSuppressModemControlIRQs.TabIndex = 3;
      this.CheckBoxSuppressModemControlIRQs.Text = "Suppress Modem Control Interrupts";
      this.CheckBoxSuppressModemControlIRQs.UseVisualStyleBackColor = true;
      // 
      // CheckBoxFIFOEnable
      // 
      this.CheckBoxFIFOEnable.AutoSize = true;
      this.CheckBoxFIFOEnable.Enabled = false;
      this.CheckBoxFIFOEnable.Location = new System.Drawing.Point(278, 9);
      this.CheckBoxFIFOEnable.Name = "CheckBoxFIFOEnable";
      this.CheckBoxFIFOEnable.Size = new System.Drawing.Size(91, 17);
      this.CheckBoxFIFOEnable.TabIndex = 2;
      this.CheckBoxFIFOEnable.Text = "FIFO Enabled";
      this.CheckBoxFIFOEnable.UseVisualStyleBackColor = true;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(9, 48);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(56, 13);
      this.label2.TabIndex = 1;
      this.label2.Text = "FIFO Size:";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(9, 26);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(67, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "UART Type:";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.ComboBoxOscillatorFrequency);
      this.groupBox1.Controls.Add(this.CheckBoxEchoOff);
      this.groupBox1.Controls.Add(this.CheckBoxAutoRTS);
      this.groupBox1.Controls.Add(this.label5);
      this.groupBox1.Controls.Add(this.groupBox2);
      this.groupBox1.Controls.Add(this.LabelFIFOSize);
      this.groupBox1.Controls.Add(this.LabelUARTType);
      this.groupBox1.Controls.Add(this.CheckBoxSuppressModemControlIRQs);
      this.groupBox1.Controls.Add(this.CheckBoxFIFOEnable);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Location = new System.Drawing.Point(3, 3);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(398, 158);
      this.groupBox1.TabIndex = 3;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "General";
      // 
      // ComboBoxOscillatorFrequency
      // 
      this.ComboBoxOscillatorFrequency.FormattingEnabled = true;
      this.ComboBoxOscillatorFrequency.Items.AddRange(new object[] {
            "1843200",
            "3686400",
            "7372800",
            "14745600"});
      this.ComboBoxOscillatorFrequency.Location = new System.Drawing.Point(143, 66);
      this.ComboBoxOscillatorFrequency.Name = "ComboBoxOscillatorFrequency";
      this.ComboBoxOscillatorFrequency.Size = new System.Drawing.Size(88, 21);
      this.ComboBoxOscillatorFrequency.TabIndex = 13;
      this.ComboBoxOscillatorFrequency.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBoxOscillatorFrequency_KeyPress);
      // 
      // ControlRalriBex8250
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.groupBox4);
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.groupBox1);
      this.DoubleBuffered = true;
      this.ForeColor = System.Drawing.Color.Black;
      this.Name = "ControlRalriBex8250";
      this.Size = new System.Drawing.Size(405, 340);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox5.ResumeLayout(false);
      this.groupBox5.PerformLayout();
      this.groupBox4.ResumeLayout(false);
      this.groupBox4.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.CheckBox CheckBoxEchoOff;
    private System.Windows.Forms.CheckBox CheckBoxAutoRTS;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.ComboBox ComboBoxTXTriggerLevel;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ComboBox ComboBoxRXTriggerLevel;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.CheckBox CheckBoxSSTermination;
    private System.Windows.Forms.CheckBox CheckBoxSSEchoOff;
    private System.Windows.Forms.GroupBox groupBox5;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.ComboBox ComboBoxElectricalMode;
    private System.Windows.Forms.Label LabelFIFOSize;
    private System.Windows.Forms.Label LabelUARTType;
    private System.Windows.Forms.CheckBox CheckBox9Bit;
    private System.Windows.Forms.CheckBox CheckBoxIsochronous;
    private System.Windows.Forms.CheckBox CheckBoxAuto485Enable;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.CheckBox CheckBoxSuppressModemControlIRQs;
    private System.Windows.Forms.CheckBox CheckBoxFIFOEnable;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.ComboBox ComboBoxOscillatorFrequency;
  }
}
