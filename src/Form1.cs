/*
 * Runs a calculator window that re-evaluates the expression in inputBox whenever its text, cursor
 * or selection changes. UpdateCalc runs a new Calculator over the selected text if there is any,
 * else the whole text, and writes the decimal result and its hexadecimal integer part to the two
 * read-only boxes. Function buttons insert keywords at the caret, and the text change this causes
 * triggers the re-evaluation. Mouse and key events go through SelectedUpdateCalc, which
 * re-evaluates only when the selection length has changed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Technetium
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox inputBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox outputBox;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.TextBox output2Box;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonSQU;
		private System.Windows.Forms.Button buttonSQR;
		private System.Windows.Forms.Button buttonRCP;
		private System.Windows.Forms.Button buttonPI;
		private System.Windows.Forms.Button buttonSIN;
		private System.Windows.Forms.Button buttonCOS;
		private System.Windows.Forms.Button buttonTAN;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Selection length at the last selection-driven evaluation; -1 means none yet, so the
		/// first mouse or key event always evaluates.
		/// </summary>
		int selectlength = -1;

		public Form1()
		{
			//
			// Windows フォーム デザイナ サポートに必要
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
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

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.inputBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.outputBox = new System.Windows.Forms.TextBox();
			this.buttonSQU = new System.Windows.Forms.Button();
			this.buttonSQR = new System.Windows.Forms.Button();
			this.buttonRCP = new System.Windows.Forms.Button();
			this.buttonPI = new System.Windows.Forms.Button();
			this.button5 = new System.Windows.Forms.Button();
			this.buttonSIN = new System.Windows.Forms.Button();
			this.output2Box = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonCOS = new System.Windows.Forms.Button();
			this.buttonTAN = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// inputBox
			// 
			this.inputBox.Location = new System.Drawing.Point(8, 8);
			this.inputBox.Multiline = true;
			this.inputBox.Name = "inputBox";
			this.inputBox.Size = new System.Drawing.Size(272, 80);
			this.inputBox.TabIndex = 0;
			this.inputBox.Text = "ここに式を入力してください";
			this.inputBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputBox_KeyDown);
			this.inputBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.inputBox_KeyUp);
			this.inputBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.inputBox_MouseDown);
			this.inputBox.TextChanged += new System.EventHandler(this.inputBox_TextChanged);
			this.inputBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.inputBox_MouseUp);
			this.inputBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.inputBox_MouseMove);
			this.inputBox.CursorChanged += new System.EventHandler(this.inputBox_CursorChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 104);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "結果";
			// 
			// outputBox
			// 
			this.outputBox.Location = new System.Drawing.Point(56, 104);
			this.outputBox.Name = "outputBox";
			this.outputBox.ReadOnly = true;
			this.outputBox.Size = new System.Drawing.Size(224, 19);
			this.outputBox.TabIndex = 2;
			this.outputBox.TabStop = false;
			this.outputBox.Text = "";
			this.outputBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// buttonSQU
			// 
			this.buttonSQU.Location = new System.Drawing.Point(32, 184);
			this.buttonSQU.Name = "buttonSQU";
			this.buttonSQU.Size = new System.Drawing.Size(40, 23);
			this.buttonSQU.TabIndex = 4;
			this.buttonSQU.Text = "二乗";
			this.buttonSQU.Click += new System.EventHandler(this.buttonSQU_Click);
			// 
			// buttonSQR
			// 
			this.buttonSQR.Location = new System.Drawing.Point(80, 184);
			this.buttonSQR.Name = "buttonSQR";
			this.buttonSQR.Size = new System.Drawing.Size(40, 23);
			this.buttonSQR.TabIndex = 5;
			this.buttonSQR.Text = "√";
			this.buttonSQR.Click += new System.EventHandler(this.buttonSQR_Click);
			// 
			// buttonRCP
			// 
			this.buttonRCP.Location = new System.Drawing.Point(128, 184);
			this.buttonRCP.Name = "buttonRCP";
			this.buttonRCP.Size = new System.Drawing.Size(40, 23);
			this.buttonRCP.TabIndex = 6;
			this.buttonRCP.Text = "1/ｘ";
			this.buttonRCP.Click += new System.EventHandler(this.buttonRCP_Click);
			// 
			// buttonPI
			// 
			this.buttonPI.Location = new System.Drawing.Point(176, 184);
			this.buttonPI.Name = "buttonPI";
			this.buttonPI.Size = new System.Drawing.Size(40, 23);
			this.buttonPI.TabIndex = 7;
			this.buttonPI.Text = "π";
			this.buttonPI.Click += new System.EventHandler(this.buttonPI_Click);
			// 
			// button5
			// 
			this.button5.Enabled = false;
			this.button5.Location = new System.Drawing.Point(224, 184);
			this.button5.Name = "button5";
			this.button5.Size = new System.Drawing.Size(40, 23);
			this.button5.TabIndex = 8;
			this.button5.Text = "button5";
			// 
			// buttonSIN
			// 
			this.buttonSIN.Location = new System.Drawing.Point(32, 216);
			this.buttonSIN.Name = "buttonSIN";
			this.buttonSIN.Size = new System.Drawing.Size(40, 23);
			this.buttonSIN.TabIndex = 9;
			this.buttonSIN.Text = "sin";
			this.buttonSIN.Click += new System.EventHandler(this.buttonSIN_Click);
			// 
			// output2Box
			// 
			this.output2Box.Location = new System.Drawing.Point(56, 152);
			this.output2Box.Name = "output2Box";
			this.output2Box.ReadOnly = true;
			this.output2Box.Size = new System.Drawing.Size(224, 19);
			this.output2Box.TabIndex = 10;
			this.output2Box.TabStop = false;
			this.output2Box.Text = "";
			this.output2Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(48, 136);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(232, 16);
			this.label2.TabIndex = 11;
			this.label2.Text = "16進数表示(小数点以下は省略されます)";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonCOS
			// 
			this.buttonCOS.Location = new System.Drawing.Point(80, 216);
			this.buttonCOS.Name = "buttonCOS";
			this.buttonCOS.Size = new System.Drawing.Size(40, 23);
			this.buttonCOS.TabIndex = 12;
			this.buttonCOS.Text = "cos";
			this.buttonCOS.Click += new System.EventHandler(this.buttonCOS_Click);
			// 
			// buttonTAN
			// 
			this.buttonTAN.Location = new System.Drawing.Point(128, 216);
			this.buttonTAN.Name = "buttonTAN";
			this.buttonTAN.Size = new System.Drawing.Size(40, 23);
			this.buttonTAN.TabIndex = 13;
			this.buttonTAN.Text = "tan";
			this.buttonTAN.Click += new System.EventHandler(this.buttonTAN_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(292, 254);
			this.Controls.Add(this.buttonTAN);
			this.Controls.Add(this.buttonCOS);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.output2Box);
			this.Controls.Add(this.outputBox);
			this.Controls.Add(this.inputBox);
			this.Controls.Add(this.buttonSIN);
			this.Controls.Add(this.button5);
			this.Controls.Add(this.buttonPI);
			this.Controls.Add(this.buttonRCP);
			this.Controls.Add(this.buttonSQR);
			this.Controls.Add(this.buttonSQU);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.Text = "計算機";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}

		private void UpdateCalc()
		{
			Calculator c = new Calculator();
			decimal answer;

			// Any exception, parse errors and overflow alike, ends in the error message and a
			// dashed hex box.
			try
			{
				// With a selection, only the selected part is evaluated, e.g. selecting "2*3" in
				// "1+2*3" shows 6.
				if(inputBox.SelectionLength > 0)
				{
					answer = c.formula(inputBox.SelectedText);
				}
				else
				{
					answer = c.formula(inputBox.Text);
				}
			}
			catch
			{
				outputBox.Text = "演算エラー(0除算とか式がおかしいとか)";
				output2Box.Text="--------";
				return;
			}

			outputBox.Text = answer.ToString();

			// Strict bounds keep the long cast in range. The cast truncates toward zero, e.g.
			// 255.9 shows FF; negatives print as 64-bit two's complement, e.g. -1 shows
			// FFFFFFFFFFFFFFFF.
			if(answer<long.MaxValue && answer>long.MinValue)
			{
				long i=(long)answer;
				output2Box.Text = i.ToString("X");
			}
			else
			{
				output2Box.Text = "--------";
			}
		}

		private void inputBox_TextChanged(object sender, System.EventArgs e)
		{
			UpdateCalc();
		}

		private void SelectedUpdateCalc()
		{
			// Only a change in length triggers work, so moving a selection to another range of
			// equal length does not re-evaluate; text edits are covered by TextChanged instead.
			if(selectlength != inputBox.SelectionLength)
			{
				UpdateCalc();
				selectlength = inputBox.SelectionLength;
			}
		}

		private void buttonSQU_Click(object sender, System.EventArgs e)
		{
			int selpos;
			selpos = inputBox.SelectionStart;
			// Inserts at the caret without replacing selected text. Assigning Text raises
			// TextChanged, which evaluates, and resets the caret, so the caret is then moved past
			// the keyword and its space. Uppercase keywords work because Calculator lowercases its
			// input.
			inputBox.Text=inputBox.Text.Insert(selpos, "SQU ");
			inputBox.SelectionStart=selpos+4;
			inputBox.Focus();
		}

		private void buttonSQR_Click(object sender, System.EventArgs e)
		{
			int selpos;
			selpos = inputBox.SelectionStart;
			inputBox.Text=inputBox.Text.Insert(selpos, "SQR ");
			inputBox.SelectionStart=selpos+4;
			inputBox.Focus();
		}

		private void buttonRCP_Click(object sender, System.EventArgs e)
		{
			int selpos;
			selpos = inputBox.SelectionStart;
			inputBox.Text=inputBox.Text.Insert(selpos, "RCP ");
			inputBox.SelectionStart=selpos+4;
			inputBox.Focus();
		}

		private void buttonPI_Click(object sender, System.EventArgs e)
		{
			int selpos;
			selpos = inputBox.SelectionStart;
			// No trailing space here, so the caret lands right after the two letters.
			inputBox.Text=inputBox.Text.Insert(selpos, "PI");
			inputBox.SelectionStart=selpos+2;
			inputBox.Focus();
		}

		private void buttonSIN_Click(object sender, System.EventArgs e)
		{
			int selpos;
			selpos = inputBox.SelectionStart;
			inputBox.Text=inputBox.Text.Insert(selpos, "SIN ");
			inputBox.SelectionStart=selpos+4;
			inputBox.Focus();
		}

		private void buttonCOS_Click(object sender, System.EventArgs e)
		{
			int selpos;
			selpos = inputBox.SelectionStart;
			inputBox.Text=inputBox.Text.Insert(selpos, "COS ");
			inputBox.SelectionStart=selpos+4;
			inputBox.Focus();
		}

		private void buttonTAN_Click(object sender, System.EventArgs e)
		{
			int selpos;
			selpos = inputBox.SelectionStart;
			inputBox.Text=inputBox.Text.Insert(selpos, "TAN ");
			inputBox.SelectionStart=selpos+4;
			inputBox.Focus();
		}

		private void inputBox_CursorChanged(object sender, System.EventArgs e)
		{
			// Re-evaluates unconditionally, unlike the mouse and key handlers.
			UpdateCalc();
		}

		private void inputBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SelectedUpdateCalc();
		}

		private void inputBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Fires on every mouse movement; the length check in SelectedUpdateCalc means only a
			// drag that changes the selection length re-evaluates.
			SelectedUpdateCalc();
		}

		private void inputBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SelectedUpdateCalc();
		}

		private void inputBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			SelectedUpdateCalc();
		}

		private void inputBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Key handlers pick up selection changes made from the keyboard, e.g. Shift with the
			// arrow keys.
			SelectedUpdateCalc();
		}
	}
}
