namespace JalvaVik {
    // Summary:
    //     Error codes indicating success or failure of parsing of expression
    public enum ExpressionParseResultCodes {
        // Summary:
        //     Shift operators are not supported
        ErrorShiftOperatorNotSupported = -16,
        // Summary:
        //     Local value end token not found
        ErrorNoEndAliasToken = -15,
        // Summary:
        //     String end token not found
        ErrorNoEndStringToken = -14,
        // Summary:
        //     Tag name token not parsed correctly
        ErrorParsingTagName = -13,
        // Summary:
        //     Token found in not expected position in expression
        ErrorUnexpectedToken = -12,
        // Summary:
        //     Incorrect number of parameters passed to function
        ErrorIncorrectNomberOfParameters = -11,
        // Summary:
        //     Missing right parenthesis in function
        ErrorMissingRightParenthesis = -10,
        // Summary:
        //     Missing left parenthesis in function
        ErrorMissingLeftParenthesis = -9,
        // Summary:
        //     Local variable used but not declared
        ErrorNoLocalVariable = -8,
        // Summary:
        //     No tag name found in tag
        ErrorNoTagName = -7,
        // Summary:
        //     Invalid operator added to expression
        ErrorUnknownOperator = -6,
        // Summary:
        //     Invalid function name
        ErrorUnknownFunction = -5,
        // Summary:
        //     Local variable end token not found
        ErrorNoEndLocalToken = -4,
        // Summary:
        //     Tag end token not found
        ErrorNoEndToken = -3,
        // Summary:
        //     Couldn't parse number
        ErrorBadNumberFormat = -2,
        // Summary:
        //     End of expression reached unexpectedly
        ErrorEndOfExpression = -1,
        // Summary:
        //     Operation succeded
        Success = 0,
    }
}
