using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class FormTests : IDisposable
{
	private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

	public void Dispose()
	{
		Directory.Delete(dir, true);
	}

	private string FileWith(string name, params byte[] data)
	{
		string path = Path.Combine(dir, name);
		File.WriteAllBytes(path, data);
		return path;
	}

	// Fills the form's text boxes, calls the button's handler as a click does, and closes the message box it shows.
	private static void Click(Form form, string handler, params string[] textBoxesAndTexts)
	{
		const BindingFlags priv = BindingFlags.NonPublic | BindingFlags.Instance;
		for (int i = 0; i < textBoxesAndTexts.Length; i += 2)
			((TextBox)form.GetType().GetField(textBoxesAndTexts[i], priv).GetValue(form)).Text = textBoxesAndTexts[i + 1];
		Timer closer = new Timer { Interval = 100 };
		closer.Tick += (s, e) =>
		{
			foreach (Form open in new List<Form>(Application.OpenForms.Cast<Form>()))
				if (open != form)
					open.Close();
		};
		closer.Start();
		form.GetType().GetMethod(handler, priv).Invoke(form, new object[] { form, EventArgs.Empty });
		closer.Stop();
	}

	[Fact]
	public void MergerAppendsSourceBytesAfterTargetWithinSeconds()
	{
		byte[] data = Enumerable.Range(0, 1 << 18).Select(b => (byte)b).ToArray();
		string src = FileWith("src", data);
		string dest = FileWith("dest", 1, 2);
		var watch = System.Diagnostics.Stopwatch.StartNew();
		Click(new File_Merger.frmMerger(), "cmdMerge_Click", "txtSrcFile", src, "txtDestFile", dest);
		Assert.InRange(watch.Elapsed.TotalSeconds, 0, 10);
		Assert.Equal(new byte[] { 1, 2 }.Concat(data), File.ReadAllBytes(dest));
	}

	[Fact]
	public void MergerWithEmptyTargetWritesNothing()
	{
		string src = FileWith("src", 0, 7, 255);
		Click(new File_Merger.frmMerger(), "cmdMerge_Click", "txtSrcFile", src, "txtDestFile", "");
		Assert.Equal(new[] { src }, Directory.GetFiles(dir));
		Assert.Equal(new byte[] { 0, 7, 255 }, File.ReadAllBytes(src));
	}

	[Fact]
	public void AppenderAppendsLengthLowToHigh()
	{
		string target = FileWith("target", 9);
		Click(new DataLengthAppender.frmDLA(), "cmdAppend_Click", "txtDataLength", "70000", "txtTargetFile", target);
		Assert.Equal(new byte[] { 9, 112, 17, 1 }, File.ReadAllBytes(target));
	}

	[Theory]
	[InlineData("")]
	[InlineData("abc")]
	[InlineData("16777216")]
	public void AppenderWithoutAThreeByteNumberLeavesTargetUnchanged(string length)
	{
		string target = FileWith("target", 9);
		Click(new DataLengthAppender.frmDLA(), "cmdAppend_Click", "txtDataLength", length, "txtTargetFile", target);
		Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(target));
	}

	[Fact]
	public void EncryptThenDecryptWithTheSameKeyGivesTheSourceBack()
	{
		byte[] all = Enumerable.Range(0, 256).Select(b => (byte)b).ToArray();
		string src = FileWith("src", all);
		string enc = Path.Combine(dir, "enc"), dec = Path.Combine(dir, "dec"), wrong = Path.Combine(dir, "wrong");
		var form = new Encryptor_and_Decryptor.frmEnDe();
		Click(form, "cmdEncrypt_Click", "txtSrcFile", src, "txtDestFile", enc, "txtKey", "s\u00e9cret");
		Assert.Equal(256, File.ReadAllBytes(enc).Length);
		Assert.NotEqual(all, File.ReadAllBytes(enc));
		Click(form, "cmdDecrypt_Click", "txtSrcFile", enc, "txtDestFile", dec);
		Assert.Equal(all, File.ReadAllBytes(dec));
		Click(form, "cmdDecrypt_Click", "txtDestFile", wrong, "txtKey", "other");
		Assert.NotEqual(all, File.ReadAllBytes(wrong));
	}

	[Fact]
	public void EncryptWithEmptyKeyWritesNoFile()
	{
		string enc = Path.Combine(dir, "enc");
		Click(new Encryptor_and_Decryptor.frmEnDe(), "cmdEncrypt_Click", "txtSrcFile", FileWith("src", 1, 2), "txtDestFile", enc, "txtKey", "");
		Assert.False(File.Exists(enc));
	}
}
