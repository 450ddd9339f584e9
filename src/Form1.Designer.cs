namespace jPicoFishfinder1._0
{
    partial class Form1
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.btnDataLoggin = new System.Windows.Forms.Button();
            this.btnStopLoggin = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox_echograph = new System.Windows.Forms.PictureBox();
            this.chkBox_Send2Server = new System.Windows.Forms.CheckBox();
            this.pictureBox_Colorbar = new System.Windows.Forms.PictureBox();
            this.gBox_AD2SV = new System.Windows.Forms.GroupBox();
            this.txtK = new System.Windows.Forms.TextBox();
            this.txtSampRate = new System.Windows.Forms.TextBox();
            this.txtPulseW = new System.Windows.Forms.TextBox();
            this.txtRadius = new System.Windows.Forms.TextBox();
            this.txtFrenq = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtAbsorb = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtSpeed = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_echograph)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Colorbar)).BeginInit();
            this.gBox_AD2SV.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDataLoggin
            // 
            this.btnDataLoggin.Location = new System.Drawing.Point(940, 247);
            this.btnDataLoggin.Name = "btnDataLoggin";
            this.btnDataLoggin.Size = new System.Drawing.Size(101, 37);
            this.btnDataLoggin.TabIndex = 0;
            this.btnDataLoggin.Text = "Start Logging";
            this.btnDataLoggin.UseVisualStyleBackColor = true;
            this.btnDataLoggin.Click += new System.EventHandler(this.btnDataLoggin_Click);
            // 
            // btnStopLoggin
            // 
            this.btnStopLoggin.Enabled = false;
            this.btnStopLoggin.Location = new System.Drawing.Point(1055, 247);
            this.btnStopLoggin.Name = "btnStopLoggin";
            this.btnStopLoggin.Size = new System.Drawing.Size(98, 37);
            this.btnStopLoggin.TabIndex = 1;
            this.btnStopLoggin.Text = "Stop Logging";
            this.btnStopLoggin.UseVisualStyleBackColor = true;
            this.btnStopLoggin.Click += new System.EventHandler(this.btnStopLoggin_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("SimSun", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(954, 189);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(185, 40);
            this.label1.TabIndex = 2;
            this.label1.Text = "00:00:00";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(934, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(103, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "Device Information:\r\n";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(936, 33);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(226, 106);
            this.textBox1.TabIndex = 4;
            this.textBox1.Text = "Driver Version    : \r\nUSB Version       : \r\nHardware Version  : \r\nVariant Info      : \r\nSerial            : \r\nCal Date          : \r\nKernel Ver        :\r\nSampling Rate     : ";
            // 
            // timer2
            // 
            this.timer2.Interval = 3600000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("SimSun", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(937, 157);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(216, 16);
            this.label3.TabIndex = 5;
            this.label3.Text = "Data logging will start...";
            // 
            // pictureBox_echograph
            // 
            this.pictureBox_echograph.Location = new System.Drawing.Point(13, 13);
            this.pictureBox_echograph.Name = "pictureBox_echograph";
            this.pictureBox_echograph.Size = new System.Drawing.Size(904, 676);
            this.pictureBox_echograph.TabIndex = 6;
            this.pictureBox_echograph.TabStop = false;
            // 
            // chkBox_Send2Server
            // 
            this.chkBox_Send2Server.AutoSize = true;
            this.chkBox_Send2Server.Checked = true;
            this.chkBox_Send2Server.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBox_Send2Server.Location = new System.Drawing.Point(940, 307);
            this.chkBox_Send2Server.Name = "chkBox_Send2Server";
            this.chkBox_Send2Server.Size = new System.Drawing.Size(100, 16);
            this.chkBox_Send2Server.TabIndex = 7;
            this.chkBox_Send2Server.Text = "Send to Server";
            this.chkBox_Send2Server.UseVisualStyleBackColor = true;
            // 
            // pictureBox_Colorbar
            // 
            this.pictureBox_Colorbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_Colorbar.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Colorbar.Image")));
            this.pictureBox_Colorbar.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_Colorbar.InitialImage")));
            this.pictureBox_Colorbar.Location = new System.Drawing.Point(13, 172);
            this.pictureBox_Colorbar.Name = "pictureBox_Colorbar";
            this.pictureBox_Colorbar.Size = new System.Drawing.Size(24, 304);
            this.pictureBox_Colorbar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_Colorbar.TabIndex = 21;
            this.pictureBox_Colorbar.TabStop = false;
            // 
            // gBox_AD2SV
            // 
            this.gBox_AD2SV.Controls.Add(this.txtK);
            this.gBox_AD2SV.Controls.Add(this.txtSampRate);
            this.gBox_AD2SV.Controls.Add(this.txtPulseW);
            this.gBox_AD2SV.Controls.Add(this.txtRadius);
            this.gBox_AD2SV.Controls.Add(this.txtFrenq);
            this.gBox_AD2SV.Controls.Add(this.label17);
            this.gBox_AD2SV.Controls.Add(this.label15);
            this.gBox_AD2SV.Controls.Add(this.txtAbsorb);
            this.gBox_AD2SV.Controls.Add(this.label13);
            this.gBox_AD2SV.Controls.Add(this.txtSpeed);
            this.gBox_AD2SV.Controls.Add(this.label11);
            this.gBox_AD2SV.Controls.Add(this.label9);
            this.gBox_AD2SV.Controls.Add(this.label16);
            this.gBox_AD2SV.Controls.Add(this.label14);
            this.gBox_AD2SV.Controls.Add(this.label7);
            this.gBox_AD2SV.Controls.Add(this.label12);
            this.gBox_AD2SV.Controls.Add(this.label5);
            this.gBox_AD2SV.Controls.Add(this.label10);
            this.gBox_AD2SV.Controls.Add(this.label8);
            this.gBox_AD2SV.Controls.Add(this.label6);
            this.gBox_AD2SV.Controls.Add(this.label4);
            this.gBox_AD2SV.Location = new System.Drawing.Point(940, 344);
            this.gBox_AD2SV.Name = "gBox_AD2SV";
            this.gBox_AD2SV.Size = new System.Drawing.Size(213, 345);
            this.gBox_AD2SV.TabIndex = 22;
            this.gBox_AD2SV.TabStop = false;
            this.gBox_AD2SV.Text = "AD to SV Setting";
            // 
            // txtK
            // 
            this.txtK.Location = new System.Drawing.Point(85, 184);
            this.txtK.Name = "txtK";
            this.txtK.Size = new System.Drawing.Size(76, 19);
            this.txtK.TabIndex = 2;
            this.txtK.Text = "50";
            // 
            // txtSampRate
            // 
            this.txtSampRate.Location = new System.Drawing.Point(86, 156);
            this.txtSampRate.Name = "txtSampRate";
            this.txtSampRate.Size = new System.Drawing.Size(76, 19);
            this.txtSampRate.TabIndex = 2;
            this.txtSampRate.Text = "20000";
            // 
            // txtPulseW
            // 
            this.txtPulseW.Location = new System.Drawing.Point(86, 131);
            this.txtPulseW.Name = "txtPulseW";
            this.txtPulseW.Size = new System.Drawing.Size(76, 19);
            this.txtPulseW.TabIndex = 2;
            this.txtPulseW.Text = "0.000053";
            // 
            // txtRadius
            // 
            this.txtRadius.Location = new System.Drawing.Point(86, 106);
            this.txtRadius.Name = "txtRadius";
            this.txtRadius.Size = new System.Drawing.Size(76, 19);
            this.txtRadius.TabIndex = 2;
            this.txtRadius.Text = "0.03";
            // 
            // txtFrenq
            // 
            this.txtFrenq.Location = new System.Drawing.Point(86, 79);
            this.txtFrenq.Name = "txtFrenq";
            this.txtFrenq.Size = new System.Drawing.Size(76, 19);
            this.txtFrenq.TabIndex = 2;
            this.txtFrenq.Text = "200000";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(167, 186);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(19, 12);
            this.label17.TabIndex = 1;
            this.label17.Text = "dB";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(168, 158);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(23, 12);
            this.label15.TabIndex = 1;
            this.label15.Text = "sps";
            // 
            // txtAbsorb
            // 
            this.txtAbsorb.Location = new System.Drawing.Point(87, 55);
            this.txtAbsorb.Name = "txtAbsorb";
            this.txtAbsorb.Size = new System.Drawing.Size(76, 19);
            this.txtAbsorb.TabIndex = 2;
            this.txtAbsorb.Text = "0.00637";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(168, 133);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(11, 12);
            this.label13.TabIndex = 1;
            this.label13.Text = "s";
            // 
            // txtSpeed
            // 
            this.txtSpeed.Location = new System.Drawing.Point(87, 28);
            this.txtSpeed.Name = "txtSpeed";
            this.txtSpeed.Size = new System.Drawing.Size(76, 19);
            this.txtSpeed.TabIndex = 2;
            this.txtSpeed.Text = "1500";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(168, 108);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(14, 12);
            this.label11.TabIndex = 1;
            this.label11.Text = "m";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(168, 81);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(18, 12);
            this.label9.TabIndex = 1;
            this.label9.Text = "Hz";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(5, 186);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(28, 12);
            this.label16.TabIndex = 0;
            this.label16.Text = "Kref:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(6, 158);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(68, 12);
            this.label14.TabIndex = 0;
            this.label14.Text = "Sampl\' Rate:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(169, 57);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(34, 12);
            this.label7.TabIndex = 1;
            this.label7.Text = "dB/m";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 133);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(67, 12);
            this.label12.TabIndex = 0;
            this.label12.Text = "Pulse Width:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(169, 30);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(26, 12);
            this.label5.TabIndex = 1;
            this.label5.Text = "m/s";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 108);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 12);
            this.label10.TabIndex = 0;
            this.label10.Text = "Trans\' Radius:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 81);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(66, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "Frenquency:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 57);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "Absorbtion:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 30);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "Sound Speed:";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1165, 701);
            this.Controls.Add(this.gBox_AD2SV);
            this.Controls.Add(this.pictureBox_Colorbar);
            this.Controls.Add(this.chkBox_Send2Server);
            this.Controls.Add(this.pictureBox_echograph);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnStopLoggin);
            this.Controls.Add(this.btnDataLoggin);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "jPicoFishfinder1.1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_echograph)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Colorbar)).EndInit();
            this.gBox_AD2SV.ResumeLayout(false);
            this.gBox_AD2SV.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnDataLoggin;
        private System.Windows.Forms.Button btnStopLoggin;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox_echograph;
        private System.Windows.Forms.CheckBox chkBox_Send2Server;
        private System.Windows.Forms.PictureBox pictureBox_Colorbar;
        private System.Windows.Forms.GroupBox gBox_AD2SV;
        private System.Windows.Forms.TextBox txtK;
        private System.Windows.Forms.TextBox txtSampRate;
        private System.Windows.Forms.TextBox txtPulseW;
        private System.Windows.Forms.TextBox txtRadius;
        private System.Windows.Forms.TextBox txtFrenq;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtAbsorb;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtSpeed;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
    }
}
