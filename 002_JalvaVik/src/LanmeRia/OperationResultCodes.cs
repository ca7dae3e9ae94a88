/*
 * Names failure codes, all negative, grouped under the Gas, Sec and Sql prefixes plus server and
 * database codes; no member is zero, so an unset value matches none of them.
 */
namespace LanmeRia {
    public enum OperationResultCodes {
        GasAliasNotFound = -2147220478,
        GasAliasNotInitialized = -2147220216,
        GasInvalidAliasFullName = -2147220479,
        GasInvalidScope = -2147220219,
        GasInvalidThemeName = -2147220472,
        GasSyntaxError = -2147220473,
        /// <summary>
        /// Security codes fill -1073479674 through -1073479662 with no gaps, so a new one must lie
        /// outside that range, since C# accepts duplicate enum values silently.
        /// </summary>
        SecUserCannotChangePassword = -1073479666,
        SecAdminRequired = -1073479664,
        SecOperationNotAllowed = -1073479662,
        SecPasswordNotComplex = -1073479663,
        SecPasswordChangeNotAllowed = -1073479670,
        SecPasswordTooShort = -1073479669,
        SecPasswordUsedRecently = -1073479668,
        SecPasswordChangedRecently = -1073479667,
        SecUserMustChangePassword = -1073479665,
        SecInvalidPassword = -1073479673,
        SecInvalidUser = -1073479674,
        SecAccountLockedOut = -1073479671,
        SecAccountDisabled = -1073479672,
        ServerFailed = -2147219965,
        SqlDbFileSizeTooSmall = -2147219701,
        SqlOperationDenied = -2147221242,
        SqlDbFileAlreadyExists = -2147216334,
        SqlDataTypeConversion = -2147217913,
        SqlIntegrityViolation = -2147217873,
        SqlWindowsLogingFailed = -2147203052,
        SqlLoginFailed = -2147203048,
        InvalidSqlRole = -2147216384,
        SqlOperationTimeout = -2147219967,
        /// <summary>
        /// These database codes span -2147180543 to -2147180535, leaving only -2147180537 unused.
        /// </summary>
        HierarchyTooDeep = -2147180535,
        NewDatabaseVersion = -2147180538,
        OldDatabaseVersion = -2147180539,
        InvalidDatabaseRecord = -2147180540,
        ConcurrencyViolation = -2147180541,
        InvalidDatabaseVersion = -2147180543,
        InvalidDatabaseStructure = -2147180542,
        OperationTimeout = -2147180536,
    }
}
