/*
 * Checks Calculator.formula against expected decimal results: operator precedence and
 * left-to-right subtraction, prefix operators, hex literals, full-width input, the PI constant and
 * culture-independent reading. Every malformed or zero-divisor expression must throw
 * DivideByZeroException.
 */
using System;
using System.Globalization;
using Technetium;
using Xunit;

namespace Technetium.Tests
{
	public class CalculatorTests
	{
		[Theory]
		[InlineData("1+2*3", 7)]
		[InlineData("8-3-2", 3)]
		[InlineData("(1+2)*3", 9)]
		[InlineData("--2", 2)]
		[InlineData("7%3", 1)]
		[InlineData("!0", 1)]
		[InlineData("!5", 0)]
		[InlineData("0x1f", 31)]
		[InlineData("１＋ＳＱＵ　３", 10)]
		[InlineData("sqr 4+5", 7)]
		public void EvaluatesTheExpressionLanguage(string text, double expected)
		{
			// InlineData cannot hold decimal constants, so each expectation arrives as a double
			// and is cast to decimal for the comparison.
			Assert.Equal((decimal)expected, new Calculator().formula(text));
		}

		[Fact]
		public void PiIsTheConstant()
		{
			Assert.Equal(Math.PI, (double)new Calculator().formula("PI"), 12);
		}

		[Fact]
		public void ReadsTheSameUnderAnotherCulture()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// Under tr-TR the decimal separator is a comma, yet 1.5 must still parse with a dot;
			// the finally block restores the culture for later tests.
			CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
			try
			{
				Assert.Equal(2.25m, new Calculator().formula("SQU 1.5"));
				Assert.Equal(0m, new Calculator().formula("SIN 0"));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Theory]
		[InlineData("1/0")]
		[InlineData("7%0")]
		[InlineData("(1+2")]
		[InlineData("1+2)")]
		[InlineData("2 3")]
		[InlineData("3x")]
		public void RejectsBadExpressions(string text)
		{
			Assert.Throws<DivideByZeroException>(() => new Calculator().formula(text));
		}
	}
}
