/*
 * Drives a shown Form1 through its named controls to check the live calculator UI. Setting
 * inputBox text updates the decimal result in outputBox and the hex result in output2Box. A mouse
 * release evaluates only the selected text, and function buttons insert their keyword at the
 * caret.
 */
using System.Reflection;
using System.Windows.Forms;
using Technetium;
using Xunit;

namespace Technetium.Tests
{
	public class Form1Tests
	{
		private static Form1 ShowForm()
		{
			Form1 form = new Form1();
			form.Show();
			return form;
		}

		[Fact]
		public void StartShowsLiveResultInDecimalAndHex()
		{
			using(Form1 form = ShowForm())
			{
				Assert.Equal("計算機", form.Text);

				form.Controls["inputBox"].Text = "255.9";
				Assert.Equal("255.9", form.Controls["outputBox"].Text);
				// 255.9 shows as FF in hex, so only the integer part 255 is converted.
				Assert.Equal("FF", form.Controls["output2Box"].Text);

				form.Controls["inputBox"].Text = "1/0";
				Assert.Equal("演算エラー(0除算とか式がおかしいとか)", form.Controls["outputBox"].Text);
				Assert.Equal("--------", form.Controls["output2Box"].Text);
			}
		}

		[Fact]
		public void MouseSelectionEvaluatesOnlyTheSelectedPart()
		{
			using(Form1 form = ShowForm())
			{
				TextBox input = (TextBox)form.Controls["inputBox"];
				input.Text = "1+2*3";
				input.Select(2, 3);
				// OnMouseUp is protected, so reflection raises the mouse-up directly; the
				// selection from index 2 of length 3 is 2*3, giving 6.
				typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(input, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
				Assert.Equal("6", form.Controls["outputBox"].Text);
			}
		}

		[Fact]
		public void FunctionButtonsInsertAtTheCaret()
		{
			using(Form1 form = ShowForm())
			{
				TextBox input = (TextBox)form.Controls["inputBox"];
				input.Text = "3";
				input.Select(0, 0);
				((Button)form.Controls["buttonSQU"]).PerformClick();
				Assert.Equal("SQU 3", input.Text);
				// SQU and a space go in before the 3, and the caret ends after them at index 4.
				Assert.Equal(4, input.SelectionStart);
				Assert.Equal("9", form.Controls["outputBox"].Text);

				input.Text = "2*";
				input.Select(2, 0);
				((Button)form.Controls["buttonPI"]).PerformClick();
				Assert.Equal("2*PI", input.Text);
				Assert.Equal(4, input.SelectionStart);
			}
		}
	}
}
