/*
 * Copies a file to another file while shifting each byte by the matching character of a repeating
 * key, and shifts it back with the same key. Browse and Save As fill the path boxes from dialogs.
 * The Encrypt and Decrypt handlers check that both paths and the key are non-empty, then read the
 * whole source into a string holding one char per byte. They transform that string and write it
 * out again one byte per char. Any exception raised along this path is shown in a message box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Encryptor_and_Decryptor
{
	/// <summary>
	/// Symmetric key encryption/decryption tool
	/// </summary>
	public partial class frmEnDe : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdDecrypt;
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.Label lblKey;
		private System.Windows.Forms.Label lblTargetFile;
		private System.Windows.Forms.Label lblSourceFile;
		private System.Windows.Forms.TextBox txtDestFile;
		private System.Windows.Forms.TextBox txtSrcFile;
		private System.Windows.Forms.Button cmdEncrypt;
		private System.Windows.Forms.OpenFileDialog ofdSrcFile;
		private System.Windows.Forms.SaveFileDialog sfdDestFile;
		private System.Windows.Forms.Button cmdSaveAs;
		private System.Windows.Forms.Button cmdBrowse;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmEnDe()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmdDecrypt = new System.Windows.Forms.Button();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.lblKey = new System.Windows.Forms.Label();
			this.lblTargetFile = new System.Windows.Forms.Label();
			this.lblSourceFile = new System.Windows.Forms.Label();
			this.cmdSaveAs = new System.Windows.Forms.Button();
			this.cmdBrowse = new System.Windows.Forms.Button();
			this.txtDestFile = new System.Windows.Forms.TextBox();
			this.txtSrcFile = new System.Windows.Forms.TextBox();
			this.cmdEncrypt = new System.Windows.Forms.Button();
			this.ofdSrcFile = new System.Windows.Forms.OpenFileDialog();
			this.sfdDestFile = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// cmdDecrypt
			// 
			this.cmdDecrypt.Location = new System.Drawing.Point(232, 112);
			this.cmdDecrypt.Name = "cmdDecrypt";
			this.cmdDecrypt.Size = new System.Drawing.Size(88, 24);
			this.cmdDecrypt.TabIndex = 20;
			this.cmdDecrypt.Text = "&Decrypt";
			this.cmdDecrypt.Click += new System.EventHandler(this.cmdDecrypt_Click);
			// 
			// txtKey
			// 
			this.txtKey.Location = new System.Drawing.Point(104, 80);
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new System.Drawing.Size(232, 20);
			this.txtKey.TabIndex = 19;
			this.txtKey.Text = "";
			// 
			// lblKey
			// 
			this.lblKey.Location = new System.Drawing.Point(16, 80);
			this.lblKey.Name = "lblKey";
			this.lblKey.Size = new System.Drawing.Size(88, 16);
			this.lblKey.TabIndex = 18;
			this.lblKey.Text = "Symmetric Key:";
			// 
			// lblTargetFile
			// 
			this.lblTargetFile.Location = new System.Drawing.Point(16, 48);
			this.lblTargetFile.Name = "lblTargetFile";
			this.lblTargetFile.Size = new System.Drawing.Size(88, 16);
			this.lblTargetFile.TabIndex = 17;
			this.lblTargetFile.Text = "Destination file:";
			// 
			// lblSourceFile
			// 
			this.lblSourceFile.Location = new System.Drawing.Point(16, 16);
			this.lblSourceFile.Name = "lblSourceFile";
			this.lblSourceFile.Size = new System.Drawing.Size(72, 16);
			this.lblSourceFile.TabIndex = 16;
			this.lblSourceFile.Text = "Source file:";
			// 
			// cmdSaveAs
			// 
			this.cmdSaveAs.Location = new System.Drawing.Point(344, 48);
			this.cmdSaveAs.Name = "cmdSaveAs";
			this.cmdSaveAs.Size = new System.Drawing.Size(80, 24);
			this.cmdSaveAs.TabIndex = 15;
			this.cmdSaveAs.Text = "&Save As...";
			this.cmdSaveAs.Click += new System.EventHandler(this.cmdSaveAs_Click);
			// 
			// cmdBrowse
			// 
			this.cmdBrowse.Location = new System.Drawing.Point(344, 16);
			this.cmdBrowse.Name = "cmdBrowse";
			this.cmdBrowse.Size = new System.Drawing.Size(80, 24);
			this.cmdBrowse.TabIndex = 14;
			this.cmdBrowse.Text = "B&rowse";
			this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
			// 
			// txtDestFile
			// 
			this.txtDestFile.Location = new System.Drawing.Point(104, 48);
			this.txtDestFile.Name = "txtDestFile";
			this.txtDestFile.Size = new System.Drawing.Size(232, 20);
			this.txtDestFile.TabIndex = 13;
			this.txtDestFile.Text = "";
			// 
			// txtSrcFile
			// 
			this.txtSrcFile.Location = new System.Drawing.Point(104, 16);
			this.txtSrcFile.Name = "txtSrcFile";
			this.txtSrcFile.Size = new System.Drawing.Size(232, 20);
			this.txtSrcFile.TabIndex = 12;
			this.txtSrcFile.Text = "";
			// 
			// cmdEncrypt
			// 
			this.cmdEncrypt.Location = new System.Drawing.Point(120, 112);
			this.cmdEncrypt.Name = "cmdEncrypt";
			this.cmdEncrypt.Size = new System.Drawing.Size(88, 24);
			this.cmdEncrypt.TabIndex = 11;
			this.cmdEncrypt.Text = "&Encrypt";
			this.cmdEncrypt.Click += new System.EventHandler(this.cmdEncrypt_Click);
			// 
			// ofdSrcFile
			// 
			this.ofdSrcFile.Filter = "All Files|*.*";
			this.ofdSrcFile.Title = "Select source file...";
			// 
			// sfdDestFile
			// 
			this.sfdDestFile.Filter = "All files|*.*";
			// 
			// frmEnDe
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(440, 150);
			this.Controls.Add(this.cmdDecrypt);
			this.Controls.Add(this.txtKey);
			this.Controls.Add(this.lblKey);
			this.Controls.Add(this.lblTargetFile);
			this.Controls.Add(this.lblSourceFile);
			this.Controls.Add(this.cmdSaveAs);
			this.Controls.Add(this.cmdBrowse);
			this.Controls.Add(this.txtDestFile);
			this.Controls.Add(this.txtSrcFile);
			this.Controls.Add(this.cmdEncrypt);
			this.Name = "frmEnDe";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Encryptor and decryptor v0.1 by FentaFen";
			this.Load += new System.EventHandler(this.frmEnDe_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new frmEnDe());
		}

		private void cmdBrowse_Click(object sender, System.EventArgs e)
		{
			// The result of ShowDialog is not checked, so the text box takes whatever FileName
			// holds afterwards, including after a cancel.
			ofdSrcFile.ShowDialog();
			txtSrcFile.Text = ofdSrcFile.FileName;
		}

		private void cmdSaveAs_Click(object sender, System.EventArgs e)
		{
			// As with Browse, the dialog result is ignored and FileName is copied as it stands.
			sfdDestFile.ShowDialog();
			txtDestFile.Text = sfdDestFile.FileName;
		}

		private void cmdEncrypt_Click(object sender, System.EventArgs e) 
		{
			// All three inputs must be non-empty, because an empty key would make the modulo by
			// key length in Encrypt divide by zero.
			if(txtSrcFile.Text.Length == 0)
				MessageBox.Show("Please select a source file to encrypt!");
			else if(txtDestFile.Text.Length == 0)
				MessageBox.Show("Please select the destination to save encrypted file!");
			else if(txtKey.Text.Length == 0)
				MessageBox.Show("Please enter the symmetric key!");
			else 
			{
				try
				{
					// The whole file is read at once, with the length taken from FileInfo.
					int	SrcSize = (int)new FileInfo(txtSrcFile.Text).Length;
					string Key	= txtKey.Text;
					string srcData = ReadDataFromFile(txtSrcFile.Text, 0, SrcSize);
					srcData = Encrypt(Key, srcData);
					WriteDataToFile(txtDestFile.Text, srcData);
					MessageBox.Show("Encrypted file written!");
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		private string ReadDataFromFile(string file, long startPosition, int bytesToRead) {
			FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);
			
			string sData = "";
			// ReadBytes returns fewer than bytesToRead bytes if the file ends first. Each byte
			// then becomes a char from 0 to 255, so the string carries the raw bytes unchanged.
			fs.Position = startPosition;
			byte[] data = br.ReadBytes(bytesToRead);
			br.Close();
			fs.Close();
			foreach (byte b in data)
				sData += (char)b;
			return sData;
		}

		/// <summary>
		/// Each value becomes one char, and the ciphers only produce values below 256.
		/// </summary>
		private string UIntArrayToString(uint[] data) {
			string r = "";
			foreach (uint b in data)
				r += (char)b;
			return r;
		}

		private void WriteDataToFile(string file, string data) {
			// FileMode.Create replaces any existing destination file.
			FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None);
			BinaryWriter bw = new BinaryWriter(fs);
			// Casting to byte keeps only the low 8 bits of each char, and every char produced here
			// is already in 0–255, so no byte is lost.
			byte[] sdata = new byte[data.Length];
			for (int i = 0; i < data.Length; i++)
				sdata[i] = (byte)data[i];
			// The finally block closes the writer and the stream even when Write throws.
			try {
				bw.Write(sdata);
			} finally {
				bw.Close();
				fs.Close();
			}
		}

		private uint[] StringToUIntArray(string data) {
			uint[] r = new uint[data.Length];
			for (int i = 0; i < data.Length; i++)
				r[i] = data[i];
			return r;
		}

		private string Encrypt(string key, string data) {
			uint[] d = StringToUIntArray(data);
			uint[] k = StringToUIntArray(key);
			// Byte i is shifted by key char i mod key length, so the key repeats over the data. A
			// key char above 255 effectively counts only modulo 256. For example, byte 250 with
			// key 'A' (65) gives (250+65)%256 = 59.
			for (int i = 0; i < d.Length; i++)
				d[i] = (d[i] + k[i % k.Length]) % 256;
			return UIntArrayToString(d);
		}

		private string Decrypt(string key, string data) {
			uint[] d = StringToUIntArray(data);
			uint[] k = StringToUIntArray(key);
			// The key value is reduced modulo 256 before it is subtracted, and adding 256 keeps
			// the unsigned result from wrapping below zero. For example, 59 with 'A' gives
			// (59+256-65)%256 = 250, which is the original byte.
			for (int i = 0; i < d.Length; i++)
				d[i] = (d[i] + 256 - k[i % k.Length] % 256) % 256;
			return UIntArrayToString(d);
		}

		/// <summary>
		/// This handler uses the same checks and read/write path as the Encrypt handler, with
		/// Decrypt as the transform.
		/// </summary>
		private void cmdDecrypt_Click(object sender, System.EventArgs e)
		{
			if(txtSrcFile.Text.Length == 0)
				MessageBox.Show("Please select a source file to decrypt!");
			else if(txtDestFile.Text.Length == 0)
				MessageBox.Show("Please select the destination to save decrypted file!");
			else if(txtKey.Text.Length == 0)
				MessageBox.Show("Please enter the symmetric key!");
			else 
			{
				try
				{
					int	SrcSize = (int)new FileInfo(txtSrcFile.Text).Length;
					string Key	= txtKey.Text;
					string srcData = ReadDataFromFile(txtSrcFile.Text, 0, SrcSize);
					srcData = Decrypt(Key, srcData);
					WriteDataToFile(txtDestFile.Text, srcData);
					MessageBox.Show("Decrypted file written!");
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		private void frmEnDe_Load(object sender, System.EventArgs e)
		{
			MessageBox.Show(this, "This cipher tool is coded for use with files smaller than 10kB only. Use at your own risk!", "DISCLAIMER!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}
}
