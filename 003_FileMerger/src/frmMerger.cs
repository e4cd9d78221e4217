/*
 * Appends the entire contents of one file to the end of another through a small Windows Forms
 * window. Two buttons open file dialogs and copy the chosen paths into text boxes. Merge checks
 * that both boxes are non-empty, then reads the source into a string holding one char per byte and
 * writes those chars back as bytes at the end of the destination. Any exception from the read or
 * the write is shown in a message box.
 */
namespace File_Merger
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;

	public class frmMerger : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTF;
		private System.Windows.Forms.Label lblSF;
		private System.Windows.Forms.TextBox txtDestFile;
		private System.Windows.Forms.TextBox txtSrcFile;
		private System.Windows.Forms.Button cmdMerge;
		private System.Windows.Forms.Button cmdTarget;
		private System.Windows.Forms.Button cmdBrowse;
		private System.Windows.Forms.OpenFileDialog ofdSrcFile;
		private System.Windows.Forms.SaveFileDialog sfdDestFile;

		private System.ComponentModel.Container components = null;

		public frmMerger()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.cmdMerge = new System.Windows.Forms.Button();
			this.lblTF = new System.Windows.Forms.Label();
			this.lblSF = new System.Windows.Forms.Label();
			this.cmdTarget = new System.Windows.Forms.Button();
			this.cmdBrowse = new System.Windows.Forms.Button();
			this.txtDestFile = new System.Windows.Forms.TextBox();
			this.txtSrcFile = new System.Windows.Forms.TextBox();
			this.ofdSrcFile = new System.Windows.Forms.OpenFileDialog();
			this.sfdDestFile = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// cmdMerge
			// 
			this.cmdMerge.Location = new System.Drawing.Point(136, 80);
			this.cmdMerge.Name = "cmdMerge";
			this.cmdMerge.Size = new System.Drawing.Size(152, 32);
			this.cmdMerge.TabIndex = 21;
			this.cmdMerge.Text = "&Merge";
			this.cmdMerge.Click += new System.EventHandler(this.cmdMerge_Click);
			// 
			// lblTF
			// 
			this.lblTF.Location = new System.Drawing.Point(16, 48);
			this.lblTF.Name = "lblTF";
			this.lblTF.Size = new System.Drawing.Size(64, 16);
			this.lblTF.TabIndex = 20;
			this.lblTF.Text = "Target file:";
			// 
			// lblSF
			// 
			this.lblSF.Location = new System.Drawing.Point(16, 16);
			this.lblSF.Name = "lblSF";
			this.lblSF.Size = new System.Drawing.Size(64, 16);
			this.lblSF.TabIndex = 19;
			this.lblSF.Text = "Source file:";
			// 
			// cmdTarget
			// 
			this.cmdTarget.Location = new System.Drawing.Point(328, 48);
			this.cmdTarget.Name = "cmdTarget";
			this.cmdTarget.Size = new System.Drawing.Size(80, 24);
			this.cmdTarget.TabIndex = 18;
			this.cmdTarget.Text = "&Target";
			this.cmdTarget.Click += new System.EventHandler(this.cmdTarget_Click);
			// 
			// cmdBrowse
			// 
			this.cmdBrowse.Location = new System.Drawing.Point(328, 16);
			this.cmdBrowse.Name = "cmdBrowse";
			this.cmdBrowse.Size = new System.Drawing.Size(80, 24);
			this.cmdBrowse.TabIndex = 17;
			this.cmdBrowse.Text = "B&rowse";
			this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
			// 
			// txtDestFile
			// 
			this.txtDestFile.Location = new System.Drawing.Point(88, 48);
			this.txtDestFile.Name = "txtDestFile";
			this.txtDestFile.Size = new System.Drawing.Size(232, 20);
			this.txtDestFile.TabIndex = 16;
			this.txtDestFile.Text = "";
			// 
			// txtSrcFile
			// 
			this.txtSrcFile.Location = new System.Drawing.Point(88, 16);
			this.txtSrcFile.Name = "txtSrcFile";
			this.txtSrcFile.Size = new System.Drawing.Size(232, 20);
			this.txtSrcFile.TabIndex = 15;
			this.txtSrcFile.Text = "";
			// 
			// ofdSrcFile
			// 
			this.ofdSrcFile.Filter = "All files|*.*";
			// 
			// sfdDestFile
			// 
			this.sfdDestFile.Filter = "All files|*.*";
			// 
			// frmMerger
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 126);
			this.Controls.Add(this.cmdMerge);
			this.Controls.Add(this.lblTF);
			this.Controls.Add(this.lblSF);
			this.Controls.Add(this.cmdTarget);
			this.Controls.Add(this.cmdBrowse);
			this.Controls.Add(this.txtDestFile);
			this.Controls.Add(this.txtSrcFile);
			this.Name = "frmMerger";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "File Merger v0.1 by Jordan Vale";
			this.ResumeLayout(false);

		}
		[STAThread]
		static void Main() 
		{
			Application.Run(new frmMerger());
		}

		private void cmdBrowse_Click(object sender, System.EventArgs e)
		{
			this.ofdSrcFile.ShowDialog();
			this.txtSrcFile.Text = this.ofdSrcFile.FileName;
		}

		private void cmdTarget_Click(object sender, System.EventArgs e)
		{
			this.sfdDestFile.ShowDialog();
			this.txtDestFile.Text = this.sfdDestFile.FileName;
		}

		private void cmdMerge_Click(object sender, System.EventArgs e)
		{
			if (this.txtSrcFile.Text.Length == 0)
			{
				MessageBox.Show("Please select a source file to merge with destination file!");
				return;
			} 
			else if (this.txtDestFile.Text.Length == 0)
			{
				MessageBox.Show("Please select the destination to be merged!");
				return;
			}
			
			try
			{
				// The length is cast to int because ReadDataFromFile takes an int count, so the
				// whole file is read starting from offset 0.
				int nFileSize = (int)new FileInfo( this.txtSrcFile.Text ).Length;
				string text = ReadDataFromFile(this.txtSrcFile.Text, 0, nFileSize);
				AppendDataToFile(this.txtDestFile.Text, text);
				MessageBox.Show("Done!");
			}
			catch (Exception x)
			{
				System.Windows.Forms.MessageBox.Show(x.Message);
			}
		}
		private void AppendDataToFile(String file, string data)
		{
			FileStream fs = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
			BinaryWriter bWrite = new BinaryWriter(fs);
			// Seeking to the end makes the write an append, while OpenOrCreate keeps the existing
			// content or creates the file if it is missing.
			fs.Position = fs.Length;
			byte[] byteData = new byte[data.Length];

			for (int i = 0; i < data.Length; i++)
			{
				// Each char was made from one byte in ReadDataFromFile, so it lies in 0–255 and
				// the cast restores the original byte, for example 0xE9 to 'é' and back to 0xE9.
				byteData[i] = (byte)data[i];
			}

			try
			{
				bWrite.Write(byteData);
			}
			finally
			{
				bWrite.Close();
				fs.Close();
			}
		}

		private String ReadDataFromFile(String file, long startPosition, int bytesToRead)
		{
			FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);
			System.Text.StringBuilder returnData = new System.Text.StringBuilder();
			fs.Position = startPosition;

			// ReadBytes returns fewer bytes than asked for if the stream ends first.
			byte[] fileData = br.ReadBytes(bytesToRead);
			br.Close();
			fs.Close();

			foreach (byte b in fileData)
			{
				returnData.Append((char)b);
			}

			return returnData.ToString();
		}
	}
}
