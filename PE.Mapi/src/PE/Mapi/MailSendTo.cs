/*
 * Turns a mailto URL from the command line into a MAPI send and reports the result as an exit
 * code. SendEmail(string, string[]) needs a DllPath switch naming an existing file and a value
 * starting with "mailto:" in any case. If either is missing it returns -1 and shows nothing. It
 * fills the recipient, subject, body and attachment fields, then runs an invisible MapiForm. That
 * form's Shown event calls SendEmail(IntPtr) with the window handle and closes the form, which
 * ends the message loop.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;


namespace PE.Mapi
{
	class MailSendTo
	{
		/// <summary>
		/// Stays -1 unless MapiDynamic.SendEmailByMapi reports success, so every skipped step or
		/// failed send returns -1.
		/// </summary>
		private int exitCode = -1;
		private string dllPath;

		private string recipient;
		private string subject;
		private string body;
		private string attachment;
		
		public int SendEmail(string mainValue, string[] args)
		{
			if (MapiCommandLineHelper.FindSwitch(args, 0, "DllPath", out this.dllPath)
				&& ( ! string.IsNullOrEmpty(this.dllPath))
				&& File.Exists(this.dllPath))
			{
				const string mailToPrefix = "mailto:";

				if (mainValue.StartsWith(mailToPrefix, StringComparison.OrdinalIgnoreCase))
				{
					const string baseUrlKey = "BaseUrl";
					Dictionary<string, string> parameters = MapiUrlHelper.CreateQueryDictionary(mainValue, baseUrlKey);

					if (( ! parameters.TryGetValue(baseUrlKey, out this.recipient)) || (this.recipient == null) || (this.recipient.Length <= mailToPrefix.Length))
					{
						this.recipient = string.Empty;
					}
					else
					{
						this.recipient = Uri.UnescapeDataString(this.recipient.Substring(mailToPrefix.Length));
					}

					// Subject, body and attachment are kept exactly as the dictionary holds them.
					// Unlike the recipient, they are not unescaped here.
					if (( ! parameters.TryGetValue("subject", out this.subject)) || (this.subject == null))
					{
						this.subject = string.Empty;
					}

					if (( ! parameters.TryGetValue("body", out this.body)) || (this.body == null))
					{
						this.body = string.Empty;
					}

					if (( ! parameters.TryGetValue("attachment", out this.attachment)) || (this.attachment == null))
					{
						this.attachment = string.Empty;
					}

					// The return value is ignored; the exitCode field carries the result back to
					// the caller.
					SendEmailByMapiForm();
				}
			}

			return this.exitCode;
		}

		/// <summary>
		/// Relies on the fields already being filled by the other overload. The form handle is
		/// passed through as the window for the MAPI call.
		/// </summary>
		public int SendEmail(IntPtr formHandle)
		{
			if (MapiDynamic.SendEmailByMapi(this.recipient, this.subject, this.body, this.attachment, formHandle, this.dllPath))
			{
				this.exitCode = 0;
			}

			return this.exitCode;
		}

		public int SendEmailByMapiForm()
		{
			MapiForm mainForm = new MapiForm();
			mainForm.Showned += MainForm_Showned;

			// Blocks until the form closes, which MainForm_Showned does right after the send.
			System.Windows.Forms.Application.Run(mainForm);

			return this.exitCode;
		}

		private void MainForm_Showned(object sender, EventArgs e)
		{
			Form mainForm = sender as Form;
			if (mainForm != null)
			{
				// The send finishes before Close, because closing the form ends Application.Run.
				SendEmail(mainForm.Handle);
				mainForm.Close();
			}
		}

		/// <summary>
		/// Zero size, no border, minimized and kept out of the taskbar. It exists only to supply a
		/// window handle and a message loop.
		/// </summary>
		private sealed class MapiForm : Form
		{
			public MapiForm()
			{
				this.Text = "MAPI Form";
				this.MinimumSize = new System.Drawing.Size(0, 0);
				this.Width = 0;
				this.Height = 0;
				this.FormBorderStyle = FormBorderStyle.None;
				
				this.WindowState = FormWindowState.Minimized;
				this.ShowIcon = false;
				this.ShowInTaskbar = false;				
			}

			public event EventHandler Showned;

			/// <summary>
			/// Raised after the base handler, so subscribers see a form whose handle already
			/// exists.
			/// </summary>
			protected override void OnShown(EventArgs e)
			{
				base.OnShown(e);

				if (Showned != null)
				{
					Showned(this, e);
				}
			}
		}
	}
}
