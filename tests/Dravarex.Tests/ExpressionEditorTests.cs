/*
 * Exercises ExpressionEditor's syntax check. A well-formed expression with tag names in braces,
 * numbers, a quoted string, parentheses, and comparison and logical operators succeeds. Each
 * listed malformed input fails with a result whose text and Code both name the same
 * ExpressionParseResultCodes member. The editor's defaults and settings round-trip.
 */
using JalvaVik;
using Xunit;

namespace Dravarex.Tests
{
    public class ExpressionEditorTests
    {
        [Fact]
        public void WellFormedExpressionSucceeds()
        {
            using (ExpressionEditor editor = new ExpressionEditor())
            {
                editor.Expression = "({Tank1.Level} + 2.5) * 3 > 10 && \"on\" == {Pump.State}";
                ExpressionParseResult result = editor.TestExpressionSyntax();
                Assert.True(result.Succeeded);
                Assert.Equal("Success", result.ToString());
            }
        }

        /// <summary>
        /// Each row pairs an input with the error it should produce. The names must be members of
        /// ExpressionParseResultCodes, because the last check parses them into that enum.
        /// </summary>
        [Theory]
        [InlineData("{A} +", "ErrorEndOfExpression")]
        [InlineData("1.2.3 + 1", "ErrorBadNumberFormat")]
        [InlineData("{Tank1.Level + 1", "ErrorNoEndToken")]
        [InlineData("\"open + 1", "ErrorNoEndStringToken")]
        [InlineData("(1 + 2", "ErrorMissingRightParenthesis")]
        [InlineData("1 + 2)", "ErrorMissingLeftParenthesis")]
        [InlineData("1 ^ 2", "ErrorUnknownOperator")]
        [InlineData("{A} << 2", "ErrorShiftOperatorNotSupported")]
        [InlineData("{} + 1", "ErrorNoTagName")]
        public void SyntaxErrorsComeBackAsTheirCode(string expression, string name)
        {
            using (ExpressionEditor editor = new ExpressionEditor())
            {
                ExpressionParseResult result = editor.TestExpressionSyntax(expression);
                Assert.True(result.Failed);
                Assert.Equal(name, result.ToString());
                Assert.Equal((int)System.Enum.Parse(typeof(ExpressionParseResultCodes), name), result.Code);
            }
        }

        [Fact]
        public void SettingsAndVersion()
        {
            ExpressionEditor editor = new ExpressionEditor();
            Assert.Equal(1033, editor.LCID);
            Assert.Equal(string.Empty, editor.Expression);
            Assert.True(editor.PrependExpressionToken);
            // With the expression left at its empty default, the check reports the
            // end-of-expression error rather than success.
            Assert.Equal("ErrorEndOfExpression", editor.TestExpressionSyntax().ToString());
            editor.LCID = 1031;
            editor.PrependExpressionToken = false;
            Assert.Equal(1031, editor.LCID);
            Assert.False(editor.PrependExpressionToken);
            Assert.Equal(0x00010000, ExpressionEditor.DllVersion);
            // Dispose is called twice to check that a second call does not throw.
            editor.Dispose();
            editor.Dispose();
        }
    }
}
