/*
 * Evaluates an arithmetic expression string to a decimal by recursive descent over the shared text
 * field, which each step consumes from the front. formula normalizes the input and calls
 * formula_value1, which handles + and -. That calls formula_value2 for *, / and %, which in turn
 * calls formula_value3 for unary operators, parentheses, numbers, pi and the named functions.
 * Every parse error is raised as DivideByZeroException, so a caller needs only one catch.
 */
using System;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;

namespace Technetium
{
	public class Calculator
	{
		/// <summary>
		/// The unparsed remainder of the expression; every helper reads and shortens it, so one
		/// instance must not evaluate two expressions at once.
		/// </summary>
		private string text;

		// 先頭の文字だけ取り出す(なかったら'\0')
		private char getfirstchar()
		{
			if(text.Length == 0)
				return '\0';

			return text[0];
		}

		// 文字列の先頭の空白を全部削除する
		private void skipspace()
		{
			text = text.TrimStart();
		}

		// 先頭のn文字を取り除く
		private void skip(int n)
		{
			text = text.Substring(n);
		}

		// 文字列の先頭にある数字をdecimal型で返す
		private decimal getnum()
		{
			// Hex literals are tried first; otherwise "0x1F" would match the decimal pattern as
			// just "0" and leave "x1F" unparsed.
			Regex r = new Regex(@"^0[xX][0-9a-fA-F]+");
			Match m = r.Match(text);
			if(m.Success)
			{
				skip(m.Value.Length);
				string src_hex = m.Value.Substring(2);
				decimal hex = 0;

				// Accumulates digit by digit, e.g. "1F": 0*16+1 = 1, then 1*16+15 = 31. The regex
				// admits only hex digits, so each character hits one branch.
				for(; src_hex.Length > 0; src_hex = src_hex.Substring(1))
				{
					hex = hex * 16;

					if(src_hex[0] >= '0' && src_hex[0] <= '9')
					{
						hex = hex + (src_hex[0] - '0');
					}
					else if(src_hex[0] >= 'a' && src_hex[0] <= 'f')
					{
						hex = hex + 10 + (src_hex[0] - 'a');
					}
					else if(src_hex[0] >= 'A' && src_hex[0] <= 'F')
					{
						hex = hex + 10 + (src_hex[0] - 'A');
					}
				}

				return hex;
			}
			
			// Digits with an optional point and fraction, e.g. "3.5*2" consumes "3.5";
			// InvariantCulture makes '.' the separator whatever the locale.
			r = new Regex(@"^[0-9]+\.?[0-9]*");
			m = r.Match(text);
			if(m.Success)
			{
				skip(m.Value.Length);
				return Decimal.Parse(m.Value, System.Globalization.CultureInfo.InvariantCulture);
			}

			// No literal at the front, reported like every other parse error.
			throw new DivideByZeroException();
		}
	
		// 渡された文字を計算して結果を返す
		public decimal formula(string str)
		{
			// Converts full-width characters to half-width and lowercases, so full-width or
			// uppercase input such as "SIN" from the buttons matches the lowercase keyword checks.
			text = Strings.StrConv(str, VbStrConv.Narrow, 0).ToLowerInvariant();
			decimal temp=formula_value1(0);

			// Anything left after the top-level expression, such as an unmatched ')', makes the
			// whole input invalid.
			skipspace();
			if(text.Length > 0)
				throw new DivideByZeroException();

			return temp;
		}
	
		private decimal formula_value1(decimal t)
		{
			// Lowest precedence: folds + and - left to right, so "8-3-2" is (8-3)-2 = 3.
			decimal a = formula_value2(t);

			while(true)
			{
				skipspace();

				if(getfirstchar() == '+')
				{
					skip(1);
					a += formula_value2(t);
				}
				else if(getfirstchar() == '-')
				{
					skip(1);
					a -= formula_value2(t);
				}
				else
					break;
			}

			return a;
		}

		private decimal formula_value2(decimal t)
		{
			// Middle precedence over formula_value3 operands, so "2+3*4" gives 14.
			decimal a = formula_value3(t);
			
			while(true)
			{
				skipspace();

				if(getfirstchar() == '*')
				{
					skip(1);
					a *= formula_value3(t);
				}
				else if(getfirstchar() == '/')
				{
					skip(1);

					decimal i = formula_value3(t);
					
					if(i == 0)
						throw new DivideByZeroException();		//0除算例外

					a /= i;
				}
				else if(getfirstchar() == '%')
				{
					skip(1);

					decimal i = formula_value3(t);

					if(i==0)
						throw new DivideByZeroException();		//0除算例外

					a %= i;
				}
				else
					break;
			}

			return a;
		}

		private decimal formula_value3(decimal t)
		{
			// Highest precedence. Unary operators and function names take a single formula_value3
			// operand, so "sin 2*3" is sin(2)*3 and "-2*3" is (-2)*3; parentheses widen the
			// argument.
			skipspace();

			if(getfirstchar() == '-')
			{
				skip(1);
				return - formula_value3(t);
			}
			else if(getfirstchar() == '!')
			{
				skip(1);

				// Logical not: 1 for a zero operand, 0 otherwise.
				return (formula_value3(t) == 0) ? 1.0m : 0.0m;
			}
			else if(getfirstchar() == '(')
			{
				skip(1);

				// A parenthesized group restarts at the lowest precedence and must end with ')'.
				decimal n = formula_value1(t);

				skipspace();
				if(getfirstchar() != ')')
				{
					throw new DivideByZeroException();
				}
				skip(1);

				return n;
			}
			// 数字の始まり
			else if(getfirstchar() >= '0' && getfirstchar() <= '9')
			{
				return getnum();
			}
			else if(text.StartsWith("pi"))
			{
				skip(2);
				return 3.1415926535897932384626433833m;
			}
			else if(text.StartsWith("sqr"))
			{
				skip(3);
				// Math functions work in double; a NaN or infinite result, e.g. sqr of a negative
				// number, throws OverflowException on the cast back to decimal.
				return (decimal)Math.Sqrt((double)formula_value3(t));
			}
			else if(text.StartsWith("squ"))
			{
				skip(3);
				decimal n=formula_value3(t);
				return n*n;
			}
			else if(text.StartsWith("rcp"))
			{
				skip(3);
				// A zero argument throws DivideByZeroException from decimal division.
				return 1.0m/formula_value3(t);
			}
			else if(text.StartsWith("exp"))
			{
				skip(3);
				return (decimal)Math.Exp((double)formula_value3(t));
			}
			else if(text.StartsWith("log"))
			{
				skip(3);
				// Base 10, so "log 100" gives 2.
				return (decimal)Math.Log10((double)formula_value3(t));
			}
			else if(text.StartsWith("sin"))
			{
				skip(3);
				// Angles are in radians.
				return (decimal)Math.Sin((double)formula_value3(t));
			}
			else if(text.StartsWith("cos"))
			{
				skip(3);
				return (decimal)Math.Cos((double)formula_value3(t));
			}
			else if(text.StartsWith("tan"))
			{
				skip(3);
				return (decimal)Math.Tan((double)formula_value3(t));
			}

			throw new DivideByZeroException();
		}
	}
}
