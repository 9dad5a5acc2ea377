namespace com.dormetro.windows.license.enums
{
    /// <summary>
    /// Licence-portal errno values the app tests for. The numbers are the ones the app's other
    /// screens compare as literals: 95 signed in on another device, 45/96/97 session errors,
    /// 80/83 not enough credits.
    /// </summary>
    public enum LicenseErrorEnum
    {
        OK = 0,
        PERMISSION_DENIED_OR_TOKEN_EXPIRE = 45,
        POINTS_ALL_EXPIRED = 80,
        POINTS_INSUFFICIENT = 83,
        VIRES_MANUAL_LOGOUT = 95,
        CAN_T_FIND_USER_AND_PASSWORD = 96,
        USER_IS_DISABLED = 97
    }
}
