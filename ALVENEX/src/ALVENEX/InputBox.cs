/*
 * Builds a small modal dialog with a text box and OK/Abbrechen buttons, plus two static helpers
 * that show it and return the entered value. Both helpers return the given default unless the
 * dialog closes with OK. The numeric helper also returns the default for empty text. Its
 * TextChanged handler keeps the last text that parsed as an int in the text box's Tag and rolls
 * back any edit that fails to parse.
 */
namespace Alvenex {
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	public class InputBox {
		private Form f;
		private TextBox tb;

		public InputBox(string text, string Def) {
			f = new Form();
			f.Text = text;
			f.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			Button okButton = new Button();
			okButton.DialogResult = DialogResult.OK;
			okButton.Text = "OK";
			Button cancelButton = new Button();
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Text = "Abbrechen";
			okButton.Location = new Point(10, 40);
			cancelButton.Location = new Point(120, 40);
			tb = new TextBox();
			tb.Text = Def.ToString();
			// The text box spans from x=10 to the cancel button's right edge at 120 plus its
			// width.
			tb.Width = 110 + cancelButton.Width;
			tb.Location = new Point(10, 10);
			f.Controls.Add(tb);
			f.Size = new Size(130 + cancelButton.Width, 70 + cancelButton.Height);
			f.Controls.Add(okButton);
			f.Controls.Add(cancelButton);
		}

		public static string StringInputBox(string Def, string text) {
			InputBox inputBox = new InputBox(text, Def);
			if (inputBox.f.ShowDialog() != DialogResult.OK)
				return Def;
			return inputBox.tb.Text;
		}

		public static int NumericInputBox(int Def, string text) {
			InputBox inputBox = new InputBox(text, Def.ToString());
			// This seeds the rollback value before the first edit.
			inputBox.tb.Tag = Def.ToString();
			inputBox.tb.TextChanged += new System.EventHandler(tb_TextChanged);
			if (inputBox.f.ShowDialog() != DialogResult.OK) {
				return Def;
			}
			if (inputBox.tb.Text == "")
				return Def;
			return Convert.ToInt32(inputBox.tb.Text);
		}

		//Nur Zahleneingabe
		private static void tb_TextChanged(object sender, System.EventArgs e) {
			// Empty text is allowed while typing, and NumericInputBox maps it to Def.
			if (((TextBox)sender).Text == "")
				return;
			try {
				// On a parse failure, such as "12a" or a value too large for int, Text is reset to
				// the value stored in Tag. That reset raises TextChanged again, and the stored
				// text then parses.
				Convert.ToInt32(((TextBox)sender).Text);
				((TextBox)sender).Tag = ((TextBox)sender).Text;
			} catch (Exception) {
				((TextBox)sender).Text = ((TextBox)sender).Tag.ToString();
			}
		}
	}
}
