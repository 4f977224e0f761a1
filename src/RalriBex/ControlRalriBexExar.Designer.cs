namespace Norrotec.RalriBex
{
    partial class ControlRalriBexExar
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            label6 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            groupBox2 = new System.Windows.Forms.GroupBox();
            ComboBoxTXTriggerLevel = new System.Windows.Forms.ComboBox();
            label4 = new System.Windows.Forms.Label();
            ComboBoxRXTriggerLevel = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            CheckBoxTermination = new System.Windows.Forms.CheckBox();
            CheckBoxEchoOff = new System.Windows.Forms.CheckBox();
            groupBox5 = new System.Windows.Forms.GroupBox();
            ComboBox485TurnaroundTime = new System.Windows.Forms.ComboBox();
            label7 = new System.Windows.Forms.Label();
            CheckBoxSlewRateLimit = new System.Windows.Forms.CheckBox();
            groupBox4 = new System.Windows.Forms.GroupBox();
            CheckBoxSoftwareSelect = new System.Windows.Forms.CheckBox();
            ComboBoxElectricalMode = new System.Windows.Forms.ComboBox();
            LabelFIFOSize = new System.Windows.Forms.Label();
            LabelUARTType = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            LabelOscillatorFrequency = new System.Windows.Forms.Label();
            groupBox2.SuspendLayout();
            groupBox5.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(97, 46);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(82, 13);
            label6.TabIndex = 1;
            label6.Text = "Interface Mode:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(9, 70);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(128, 13);
            label5.TabIndex = 4;
            label5.Text = "Oscillator Frequency [Hz]:";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(ComboBoxTXTriggerLevel);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(ComboBoxRXTriggerLevel);
            groupBox2.Controls.Add(label3);
            groupBox2.Location = new System.Drawing.Point(278, 32);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(114, 73);
            groupBox2.TabIndex = 6;
            groupBox2.TabStop = false;
            groupBox2.Text = "FIFO Trigger Level";
            // 
            // ComboBoxTXTriggerLevel
            // 
            ComboBoxTXTriggerLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBoxTXTriggerLevel.Enabled = false;
            ComboBoxTXTriggerLevel.FormattingEnabled = true;
            ComboBoxTXTriggerLevel.Location = new System.Drawing.Point(39, 46);
            ComboBoxTXTriggerLevel.Name = "ComboBoxTXTriggerLevel";
            ComboBoxTXTriggerLevel.Size = new System.Drawing.Size(65, 21);
            ComboBoxTXTriggerLevel.TabIndex = 3;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(8, 49);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(24, 13);
            label4.TabIndex = 2;
            label4.Text = "TX:";
            // 
            // ComboBoxRXTriggerLevel
            // 
            ComboBoxRXTriggerLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBoxRXTriggerLevel.Enabled = false;
            ComboBoxRXTriggerLevel.FormattingEnabled = true;
            ComboBoxRXTriggerLevel.Location = new System.Drawing.Point(39, 19);
            ComboBoxRXTriggerLevel.Name = "ComboBoxRXTriggerLevel";
            ComboBoxRXTriggerLevel.Size = new System.Drawing.Size(65, 21);
            ComboBoxRXTriggerLevel.TabIndex = 1;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(8, 22);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(25, 13);
            label3.TabIndex = 0;
            label3.Text = "RX:";
            // 
            // CheckBoxTermination
            // 
            CheckBoxTermination.AutoSize = true;
            CheckBoxTermination.Enabled = false;
            CheckBoxTermination.Location = new System.Drawing.Point(81, 71);
            CheckBoxTermination.Name = "CheckBoxTermination";
            CheckBoxTermination.Size = new System.Drawing.Size(81, 17);
            CheckBoxTermination.TabIndex = 2;
            CheckBoxTermination.Text = TERMINATION_KEY;
            CheckBoxTermination.UseVisualStyleBackColor = true;
            // 
            // CheckBoxEchoOff
            // 
            CheckBoxEchoOff.AutoSize = true;
            CheckBoxEchoOff.Enabled = false;
            CheckBoxEchoOff.Location = new System.Drawing.Point(81, 48);
            CheckBoxEchoOff.Name = "CheckBoxEchoOff";
            CheckBoxEchoOff.Size = new System.Drawing.Size(112, 17);
            CheckBoxEchoOff.TabIndex = 1;
            CheckBoxEchoOff.Text = "Echo Suppression";
            CheckBoxEchoOff.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(ComboBox485TurnaroundTime);
            groupBox5.Controls.Add(label7);
            groupBox5.Controls.Add(CheckBoxSlewRateLimit);
            groupBox5.Controls.Add(CheckBoxTermination);
            groupBox5.Controls.Add(CheckBoxEchoOff);
            groupBox5.Location = new System.Drawing.Point(69, 70);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new System.Drawing.Size(275, 116);
            groupBox5.TabIndex = 3;
            groupBox5.TabStop = false;
            groupBox5.Text = "Interface Options";
            // 
            // ComboBox485TurnaroundTime
            // 
            ComboBox485TurnaroundTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBox485TurnaroundTime.Enabled = false;
            ComboBox485TurnaroundTime.FormattingEnabled = true;
            ComboBox485TurnaroundTime.Location = new System.Drawing.Point(197, 91);
            ComboBox485TurnaroundTime.Name = "ComboBox485TurnaroundTime";
            ComboBox485TurnaroundTime.Size = new System.Drawing.Size(72, 21);
            ComboBox485TurnaroundTime.TabIndex = 4;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(7, 94);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(184, 13);
            label7.TabIndex = 3;
            label7.Text = "RS-485 Auto-Enable Delay (bit times):";
            // 
            // CheckBoxSlewRateLimit
            // 
            CheckBoxSlewRateLimit.AutoSize = true;
            CheckBoxSlewRateLimit.Enabled = false;
            CheckBoxSlewRateLimit.Location = new System.Drawing.Point(81, 25);
            CheckBoxSlewRateLimit.Name = "CheckBoxSlewRateLimit";
            CheckBoxSlewRateLimit.Size = new System.Drawing.Size(152, 17);
            CheckBoxSlewRateLimit.TabIndex = 0;
            CheckBoxSlewRateLimit.Text = "250kbps Slew Rate Limiter";
            CheckBoxSlewRateLimit.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(CheckBoxSoftwareSelect);
            groupBox4.Controls.Add(groupBox5);
            groupBox4.Controls.Add(ComboBoxElectricalMode);
            groupBox4.Controls.Add(label6);
            groupBox4.Location = new System.Drawing.Point(3, 118);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new System.Drawing.Size(398, 190);
            groupBox4.TabIndex = 1;
            groupBox4.TabStop = false;
            groupBox4.Text = "Electrical Interface";
            // 
            // CheckBoxSoftwareSelect
            // 
            CheckBoxSoftwareSelect.AutoSize = true;
            CheckBoxSoftwareSelect.Enabled = false;
            CheckBoxSoftwareSelect.Location = new System.Drawing.Point(89, 20);
            CheckBoxSoftwareSelect.Name = "CheckBoxSoftwareSelect";
            CheckBoxSoftwareSelect.Size = new System.Drawing.Size(206, 17);
            CheckBoxSoftwareSelect.TabIndex = 0;
            CheckBoxSoftwareSelect.Text = "Override hardware DIP switch settings";
            CheckBoxSoftwareSelect.UseVisualStyleBackColor = true;
            CheckBoxSoftwareSelect.CheckedChanged += CheckBoxSoftwareSelect_CheckedChanged;
            // 
            // ComboBoxElectricalMode
            // 
            ComboBoxElectricalMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBoxElectricalMode.Enabled = false;
            ComboBoxElectricalMode.FormattingEnabled = true;
            ComboBoxElectricalMode.Location = new System.Drawing.Point(185, 43);
            ComboBoxElectricalMode.Name = "ComboBoxElectricalMode";
            ComboBoxElectricalMode.Size = new System.Drawing.Size(90, 21);
            ComboBoxElectricalMode.TabIndex = 2;
            ComboBoxElectricalMode.SelectedIndexChanged += CheckBoxSoftwareSelect_CheckedChanged;
            // 
            // LabelFIFOSize
            // 
            LabelFIFOSize.AutoSize = true;
            LabelFIFOSize.Location = new System.Drawing.Point(82, 48);
            LabelFIFOSize.Name = "LabelFIFOSize";
            LabelFIFOSize.Size = new System.Drawing.Size(53, 13);
            LabelFIFOSize.TabIndex = 3;
            LabelFIFOSize.Text = "Unknown";
            // 
            // LabelUARTType
            // 
            LabelUARTType.AutoSize = true;
            LabelUARTType.Location = new System.Drawing.Point(82, 26);
            LabelUARTType.Name = "LabelUARTType";
            LabelUARTType.Size = new System.Drawing.Size(53, 13);
            LabelUARTType.TabIndex = 1;
            LabelUARTType.Text = "Unknown";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(9, 48);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(56, 13);
            label2.TabIndex = 2;
            label2.Text = "FIFO Size:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(9, 26);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(67, 13);
            label1.TabIndex = 0;
            label1.Text = "UART Type:";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(LabelOscillatorFrequency);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(groupBox2);
            groupBox1.Controls.Add(LabelFIFOSize);
            groupBox1.Controls.Add(LabelUARTType);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new System.Drawing.Point(3, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(398, 109);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "General";
            // 
            // LabelOscillatorFrequency
            // 
            LabelOscillatorFrequency.AutoSize = true;
            LabelOscillatorFrequency.Location = new System.Drawing.Point(143, 70);
            LabelOscillatorFrequency.Name = "LabelOscillatorFrequency";
            LabelOscillatorFrequency.Size = new System.Drawing.Size(53, 13);
            LabelOscillatorFrequency.TabIndex = 5;
            LabelOscillatorFrequency.Text = "Unknown";
            // 
            // ControlRalriBexExar
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            Controls.Add(groupBox4);
            Controls.Add(groupBox1);
            DoubleBuffered = true;
            ForeColor = System.Drawing.Color.Black;
            Name = "ControlRalriBexExar";
            Size = new System.Drawing.Size(405, 310);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox ComboBoxTXTriggerLevel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox ComboBoxRXTriggerLevel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox CheckBoxTermination;
        private System.Windows.Forms.CheckBox CheckBoxEchoOff;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox ComboBoxElectricalMode;
        private System.Windows.Forms.Label LabelFIFOSize;
        private System.Windows.Forms.Label LabelUARTType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label LabelOscillatorFrequency;
        private System.Windows.Forms.ComboBox ComboBox485TurnaroundTime;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox CheckBoxSlewRateLimit;
        private System.Windows.Forms.CheckBox CheckBoxSoftwareSelect;
    }
}
