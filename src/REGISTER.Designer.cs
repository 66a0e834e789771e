namespace SALEMERCHANT
{
 partial class REGISTER
 {
 /// <summary>
 /// Required designer variable.
 /// </summary>
 private System.ComponentModel.IContainer components = null;

 /// <summary>
 /// Clean up any resources being used.
 /// </summary>
 /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
 protected override void Dispose(bool disposing)
 {
 if (disposing && (components != null)) { components.Dispose(); }
 base.Dispose(disposing);
 }

 #region Windows Form Designer generated code

 /// <summary>
 /// Required method for Designer support - do not modify
 /// the contents of this method with the code editor.
 /// </summary>
 private void InitializeComponent()
 {
 this.label1 = new System.Windows.Forms.Label();
 this.label2 = new System.Windows.Forms.Label();
 this.label3 = new System.Windows.Forms.Label();
 this.label4 = new System.Windows.Forms.Label();
 this.label5 = new System.Windows.Forms.Label();
 this.label6 = new System.Windows.Forms.Label();
 this.btnREGISTER = new System.Windows.Forms.Button();
 this.btnCLOSE = new System.Windows.Forms.Button();
 this.txtFIRMNAME = new System.Windows.Forms.TextBox();
 this.txtADDRESS1 = new System.Windows.Forms.TextBox();
 this.txtADDRESS2 = new System.Windows.Forms.TextBox();
 this.txtGSTINNO = new System.Windows.Forms.TextBox();
 this.txtUID = new System.Windows.Forms.TextBox();
 this.txtPASSWORD = new System.Windows.Forms.TextBox();
 this.txtWEBSITE = new System.Windows.Forms.TextBox();
 this.label7 = new System.Windows.Forms.Label();
 this.txtMOBILE = new System.Windows.Forms.TextBox();
 this.label8 = new System.Windows.Forms.Label();
 this.txtLOCATION = new System.Windows.Forms.TextBox();
 this.label9 = new System.Windows.Forms.Label();
 this.txtSESSION = new System.Windows.Forms.TextBox();
 this.label10 = new System.Windows.Forms.Label();
 this.SuspendLayout();
 //
 // label1
 //
 this.label1.AutoSize = true;
 this.label1.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.label1.Location = new System.Drawing.Point(6, 27);
 this.label1.Name = "label1";
 this.label1.Size = new System.Drawing.Size(82, 18);
 this.label1.TabIndex = 0;
 this.label1.Text = "FIRM NAME";
 //
 // label2
 //
 this.label2.AutoSize = true;
 this.label2.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.label2.Location = new System.Drawing.Point(16, 83);
 this.label2.Name = "label2";
 this.label2.Size = new System.Drawing.Size(78, 18);
 this.label2.TabIndex = 1;
 this.label2.Text = "ADDRESS 1.";
 //
 // label3
 //
 this.label3.AutoSize = true;
 this.label3.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.label3.Location = new System.Drawing.Point(75, 111);
 this.label3.Name = "label3";
 this.label3.Size = new System.Drawing.Size(19, 18);
 this.label3.TabIndex = 2;
 this.label3.Text = "2.";
 //
 // label4
 //
 this.label4.AutoSize = true;
 this.label4.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.label4.Location = new System.Drawing.Point(32, 251);
 this.label4.Name = "label4";
 this.label4.Size = new System.Drawing.Size(56, 18);
 this.label4.TabIndex = 3;
 this.label4.Text = "USER ID";
 //
 // label5
 //
 this.label5.AutoSize = true;
 this.label5.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.label5.Location = new System.Drawing.Point(9, 279);
 this.label5.Name = "label5";
 this.label5.Size = new System.Drawing.Size(79, 18);
 this.label5.TabIndex = 4;
 this.label5.Text = "PASSWORD";
 //
 // label6
 //
 this.label6.AutoSize = true;
 this.label6.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.label6.Location = new System.Drawing.Point(21, 139);
 this.label6.Name = "label6";
 this.label6.Size = new System.Drawing.Size(73, 18);
 this.label6.TabIndex = 5;
 this.label6.Text = "GSTIN NO.";
 //
 // btnREGISTER
 //
 this.btnREGISTER.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
 this.btnREGISTER.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.btnREGISTER.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
 this.btnREGISTER.Location = new System.Drawing.Point(110, 309);
 this.btnREGISTER.Name = "btnREGISTER";
 this.btnREGISTER.Size = new System.Drawing.Size(80, 45);
 this.btnREGISTER.TabIndex = 11;
 this.btnREGISTER.Text = "REGISTER";
 this.btnREGISTER.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
 this.btnREGISTER.UseVisualStyleBackColor = false;
 this.btnREGISTER.Click += new System.EventHandler(this.btnREGISTER_Click);
 //
 // btnCLOSE
 //
 this.btnCLOSE.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
 this.btnCLOSE.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.btnCLOSE.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
 this.btnCLOSE.Location = new System.Drawing.Point(189, 309);
 this.btnCLOSE.Name = "btnCLOSE";
 this.btnCLOSE.Size = new System.Drawing.Size(80, 45);
 this.btnCLOSE.TabIndex = 12;
 this.btnCLOSE.Text = "CLOSE";
 this.btnCLOSE.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
 this.btnCLOSE.UseVisualStyleBackColor = false;
 this.btnCLOSE.Click += new System.EventHandler(this.btnCLOSE_Click);
 //
 // txtFIRMNAME
 //
 this.txtFIRMNAME.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.txtFIRMNAME.Location = new System.Drawing.Point(110, 23);
 this.txtFIRMNAME.MaxLength = 110;
 this.txtFIRMNAME.Name = "txtFIRMNAME";
 this.txtFIRMNAME.Size = new System.Drawing.Size(361, 27);
 this.txtFIRMNAME.TabIndex = 1;
 this.txtFIRMNAME.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFIRMNAME_KeyPress);
 //
 // txtADDRESS1
 //
 this.txtADDRESS1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.txtADDRESS1.Location = new System.Drawing.Point(110, 79);
 this.txtADDRESS1.MaxLength = 80;
 this.txtADDRESS1.Name = "txtADDRESS1";
 this.txtADDRESS1.Size = new System.Drawing.Size(312, 27);
 this.txtADDRESS1.TabIndex = 3;
 //
 // txtADDRESS2
 //
 this.txtADDRESS2.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.txtADDRESS2.Location = new System.Drawing.Point(110, 107);
 this.txtADDRESS2.MaxLength = 80;
 this.txtADDRESS2.Name = "txtADDRESS2";
 this.txtADDRESS2.Size = new System.Drawing.Size(312, 27);
 this.txtADDRESS2.TabIndex = 4;
 //
 // txtGSTINNO
 //
 this.txtGSTINNO.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
 this.txtGSTINNO.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.txtGSTINNO.Location = new System.Drawing.Point(110, 135);
 this.txtGSTINNO.MaxLength = 16;
 this.txtGSTINNO.Name = "txtGSTINNO";
 this.txtGSTINNO.Size = new System.Drawing.Size(218, 27);
 this.txtGSTINNO.TabIndex = 5;
 this.txtGSTINNO.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGSTINNO_KeyPress);
 //
 // txtUID
 //
 this.txtUID.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.txtUID.Location = new System.Drawing.Point(110, 247);
 this.txtUID.MaxLength = 10;
 this.txtUID.Name = "txtUID";
 this.txtUID.Size = new System.Drawing.Size(151, 27);
 this.txtUID.TabIndex = 9;
 this.txtUID.UseSystemPasswordChar = true;
 this.txtUID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUID_KeyPress);
 //
 // txtPASSWORD
 //
 this.txtPASSWORD.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.txtPASSWORD.Location = new System.Drawing.Point(110, 275);
 this.txtPASSWORD.MaxLength = 10;
 this.txtPASSWORD.Name = "txtPASSWORD";
 this.txtPASSWORD.Size = new System.Drawing.Size(151, 27);
 this.txtPASSWORD.TabIndex = 10;
 this.txtPASSWORD.UseSystemPasswordChar = true;
 this.txtPASSWORD.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPASSWORD_KeyPress);
 //
 // txtWEBSITE
 //
 this.txtWEBSITE.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.txtWEBSITE.Location = new System.Drawing.Point(110, 191);
 this.txtWEBSITE.MaxLength = 45;
 this.txtWEBSITE.Name = "txtWEBSITE";
 this.txtWEBSITE.Size = new System.Drawing.Size(279, 27);
 this.txtWEBSITE.TabIndex = 7;
 //
 // label7
 //
 this.label7.AutoSize = true;
 this.label7.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.label7.Location = new System.Drawing.Point(26, 195);
 this.label7.Name = "label7";
 this.label7.Size = new System.Drawing.Size(62, 18);
 this.label7.TabIndex = 14;
 this.label7.Text = "WEBSITE";
 //
 // txtMOBILE
 //
 this.txtMOBILE.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.txtMOBILE.Location = new System.Drawing.Point(110, 163);
 this.txtMOBILE.MaxLength = 11;
 this.txtMOBILE.Name = "txtMOBILE";
 this.txtMOBILE.Size = new System.Drawing.Size(151, 27);
 this.txtMOBILE.TabIndex = 6;
 this.txtMOBILE.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMOBILE_KeyPress);
 //
 // label8
 //
 this.label8.AutoSize = true;
 this.label8.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.label8.Location = new System.Drawing.Point(9, 167);
 this.label8.Name = "label8";
 this.label8.Size = new System.Drawing.Size(83, 18);
 this.label8.TabIndex = 16;
 this.label8.Text = "MOBILE NO.";
 //
 // txtLOCATION
 //
 this.txtLOCATION.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
 this.txtLOCATION.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.txtLOCATION.Location = new System.Drawing.Point(110, 51);
 this.txtLOCATION.MaxLength = 75;
 this.txtLOCATION.Name = "txtLOCATION";
 this.txtLOCATION.Size = new System.Drawing.Size(207, 27);
 this.txtLOCATION.TabIndex = 2;
 this.txtLOCATION.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtLOCATION_KeyPress);
 //
 // label9
 //
 this.label9.AutoSize = true;
 this.label9.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.label9.Location = new System.Drawing.Point(17, 55);
 this.label9.Name = "label9";
 this.label9.Size = new System.Drawing.Size(71, 18);
 this.label9.TabIndex = 17;
 this.label9.Text = "LOCATION";
 //
 // txtSESSION
 //
 this.txtSESSION.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.txtSESSION.Location = new System.Drawing.Point(110, 219);
 this.txtSESSION.MaxLength = 10;
 this.txtSESSION.Name = "txtSESSION";
 this.txtSESSION.Size = new System.Drawing.Size(151, 27);
 this.txtSESSION.TabIndex = 8;
 this.txtSESSION.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSESSION_KeyPress);
 //
 // label10
 //
 this.label10.AutoSize = true;
 this.label10.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.label10.Location = new System.Drawing.Point(32, 223);
 this.label10.Name = "label10";
 this.label10.Size = new System.Drawing.Size(60, 18);
 this.label10.TabIndex = 19;
 this.label10.Text = "SESSION";
 //
 // REGISTER
 //
 this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
 this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
 this.BackColor = System.Drawing.Color.Azure;
 this.ClientSize = new System.Drawing.Size(483, 372);
 this.Controls.Add(this.label10);
 this.Controls.Add(this.txtSESSION);
 this.Controls.Add(this.txtLOCATION);
 this.Controls.Add(this.label9);
 this.Controls.Add(this.txtMOBILE);
 this.Controls.Add(this.label8);
 this.Controls.Add(this.txtWEBSITE);
 this.Controls.Add(this.label7);
 this.Controls.Add(this.txtPASSWORD);
 this.Controls.Add(this.txtUID);
 this.Controls.Add(this.txtGSTINNO);
 this.Controls.Add(this.txtADDRESS2);
 this.Controls.Add(this.txtADDRESS1);
 this.Controls.Add(this.txtFIRMNAME);
 this.Controls.Add(this.btnCLOSE);
 this.Controls.Add(this.btnREGISTER);
 this.Controls.Add(this.label6);
 this.Controls.Add(this.label5);
 this.Controls.Add(this.label4);
 this.Controls.Add(this.label3);
 this.Controls.Add(this.label2);
 this.Controls.Add(this.label1);
 this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
 this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
 this.KeyPreview = true;
 this.Name = "REGISTER";
 this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
 this.Text = "REGISTER";
 this.Load += new System.EventHandler(this.REGISTER_Load);
 this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.REGISTER_KeyDown);
 this.ResumeLayout(false);
 this.PerformLayout();
 }

 #endregion

 private System.Windows.Forms.Label label1;
 private System.Windows.Forms.Label label2;
 private System.Windows.Forms.Label label3;
 private System.Windows.Forms.Label label4;
 private System.Windows.Forms.Label label5;
 private System.Windows.Forms.Label label6;
 private System.Windows.Forms.Button btnREGISTER;
 private System.Windows.Forms.Button btnCLOSE;
 private System.Windows.Forms.TextBox txtFIRMNAME;
 private System.Windows.Forms.TextBox txtADDRESS1;
 private System.Windows.Forms.TextBox txtADDRESS2;
 private System.Windows.Forms.TextBox txtGSTINNO;
 private System.Windows.Forms.TextBox txtUID;
 private System.Windows.Forms.TextBox txtPASSWORD;
 private System.Windows.Forms.TextBox txtWEBSITE;
 private System.Windows.Forms.Label label7;
 private System.Windows.Forms.TextBox txtMOBILE;
 private System.Windows.Forms.Label label8;
 private System.Windows.Forms.TextBox txtLOCATION;
 private System.Windows.Forms.Label label9;
 private System.Windows.Forms.TextBox txtSESSION;
 private System.Windows.Forms.Label label10;
 }
}
