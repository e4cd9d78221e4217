namespace DataLengthAppender
{
	public class frmDLA : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblDL;
		private System.Windows.Forms.TextBox txtDataLength;
		private System.Windows.Forms.Button cmdAppend;
		private System.Windows.Forms.Label lblTF;
		private System.Windows.Forms.TextBox txtTargetFile;
		private System.Windows.Forms.OpenFileDialog ofdTarget;
		private System.Windows.Forms.Button cmdBrowse;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmDLA()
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
				if ( components != null ) 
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
			this.lblDL = new System.Windows.Forms.Label();
			this.txtDataLength = new System.Windows.Forms.TextBox();
			this.cmdAppend = new System.Windows.Forms.Button();
			this.lblTF = new System.Windows.Forms.Label();
			this.cmdBrowse = new System.Windows.Forms.Button();
			this.txtTargetFile = new System.Windows.Forms.TextBox();
			this.ofdTarget = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// lblDL
			// 
			this.lblDL.Location = new System.Drawing.Point(24, 16);
			this.lblDL.Name = "lblDL";
			this.lblDL.Size = new System.Drawing.Size(72, 16);
			this.lblDL.TabIndex = 28;
			this.lblDL.Text = "Data length:";
			// 
			// txtDataLength
			// 
			this.txtDataLength.Location = new System.Drawing.Point(96, 16);
			this.txtDataLength.Name = "txtDataLength";
			this.txtDataLength.Size = new System.Drawing.Size(232, 20);
			this.txtDataLength.TabIndex = 26;
			this.txtDataLength.Text = "";
			// 
			// cmdAppend
			// 
			this.cmdAppend.Location = new System.Drawing.Point(192, 80);
			this.cmdAppend.Name = "cmdAppend";
			this.cmdAppend.Size = new System.Drawing.Size(88, 24);
			this.cmdAppend.TabIndex = 25;
			this.cmdAppend.Text = "&Append";
			this.cmdAppend.Click += new System.EventHandler(this.cmdAppend_Click);
			// 
			// lblTF
			// 
			this.lblTF.Location = new System.Drawing.Point(24, 48);
			this.lblTF.Name = "lblTF";
			this.lblTF.Size = new System.Drawing.Size(64, 16);
			this.lblTF.TabIndex = 24;
			this.lblTF.Text = "Target file:";
			// 
			// cmdBrowse
			// 
			this.cmdBrowse.Location = new System.Drawing.Point(88, 80);
			this.cmdBrowse.Name = "cmdBrowse";
			this.cmdBrowse.Size = new System.Drawing.Size(80, 24);
			this.cmdBrowse.TabIndex = 23;
			this.cmdBrowse.Text = "B&rowse";
			this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
			// 
			// txtTargetFile
			// 
			this.txtTargetFile.Location = new System.Drawing.Point(96, 48);
			this.txtTargetFile.Name = "txtTargetFile";
			this.txtTargetFile.Size = new System.Drawing.Size(232, 20);
			this.txtTargetFile.TabIndex = 22;
			this.txtTargetFile.Text = "";
			// 
			// ofdTarget
			// 
			this.ofdTarget.Filter = "All files|*.*";
			// 
			// frmDLA
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(352, 118);
			this.Controls.Add(this.lblDL);
			this.Controls.Add(this.txtDataLength);
			this.Controls.Add(this.cmdAppend);
			this.Controls.Add(this.lblTF);
			this.Controls.Add(this.cmdBrowse);
			this.Controls.Add(this.txtTargetFile);
			this.Name = "frmDLA";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Data Length Appender v0.1 by FentaFen";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[System.STAThread]
		static void Main()
		{
			System.Windows.Forms.Application.Run(new frmDLA());
		}

		private void cmdBrowse_Click(object sender, System.EventArgs e)
		{
			ofdTarget.ShowDialog();
			// If the dialog is cancelled, FileName keeps its previous value, which is empty before
			// the first pick.
			txtTargetFile.Text = ofdTarget.FileName;
		}


		private void cmdAppend_Click(object sender, System.EventArgs e)
		{
			if (txtDataLength.Text.Length == 0)
			{
				System.Windows.Forms.MessageBox.Show("Please enter the length of data!");
				return;
			}

			if (txtTargetFile.Text.Length == 0)
			{
				System.Windows.Forms.MessageBox.Show("Please select the target file to append data length information!");
				return;
			}

			try
			{
				// Non-numeric text, or a length that three bytes can't hold, throws: its message is
				// shown and nothing is written.
				int dataLength = System.Convert.ToInt32(txtDataLength.Text);
				if (dataLength < 0 || dataLength > 0xFFFFFF)
					throw new System.OverflowException("The length of data must be between 0 and 16777215!");
				string dataLengthIn3CharString = GetLengthIn3CharString(dataLength);

				AppendDataToFile( txtTargetFile.Text, dataLengthIn3CharString );

				System.Windows.Forms.MessageBox.Show("Done!"); 
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		private string GetLengthIn3CharString(int length)
		{
			// Splits the length into three bytes, low to high. For example, 70000 gives 112, 17
			// and 1, since 1*65536 + 17*256 + 112 = 70000.
			char lowByte = (char) (length%256);
			char dataLengthMidByte  = (char) ( ( (length-lowByte)/256 ) % 256 );
			char dataLengthHighByte = (char) (  ( (length-lowByte)/256 - dataLengthMidByte )/256);

			string lengthInString = lowByte.ToString() + dataLengthMidByte.ToString() + dataLengthHighByte.ToString();
			return lengthInString;
		}

		private void AppendDataToFile(string file, string data)
		{
			System.IO.FileStream fs = new System.IO.FileStream( file, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, System.IO.FileShare.None );
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
			// OpenOrCreate starts at offset 0, so moving to the end makes the write append instead
			// of overwriting the file's first bytes.
			fs.Position = fs.Length;
			byte[] byteData = new byte[ data.Length ];
			for (int i=0; i<data.Length; ++i)
				byteData[i] = (byte)data[i];

			bw.Write( byteData );
			// Closing the writer flushes the buffered bytes before the stream closes.
			bw.Close(); 
			fs.Close();
		}
	}
}
