namespace com.dormetro.windows.license.enums
{
    /// <summary>
    /// OCR confirmation status
    /// OCR確認狀態
    /// </summary>
    public enum LicenseDetectStateEnum
    {
        /// <summary>
        /// Normal Use / 正常使用
        /// </summary>
        Viliable = 0,
        /// <summary>
        /// The authorization has expired / 授权已到期
        /// </summary>
        Expired = 1,
        /// <summary>
        /// Never used OCR / 未曾使用過 OCR
        /// </summary>
        NoAnyLicense = 2,
        /// <summary>
        /// This member has no doc comment. The values 0–5 are contiguous, and Viliable = 0 is what
        /// an uninitialised field holds.
        /// </summary>
        ProductNotFeasible = 3,
        /// <summary>
        /// OCR authorization has not been obtained
        ///  未獲取 OCR 授權
        /// </summary>
        NotCertified = 4,
        /// <summary>
        /// The member log-in is not accepted / 會員登入未被接受
        /// </summary>
        NotAuthorized = 5,
        /// <summary>
        /// No detection has run yet (the app's starting state). LicenseManager does not return it.
        /// </summary>
        NONE = 6,
        /// <summary>
        /// The licence could not be checked for want of a network. LicenseManager does not return it.
        /// </summary>
        NoNetwork = 7,
        /// <summary>
        /// The sign-in has expired. LicenseManager does not return it; an expired sign-in (errno 45) clears the token.
        /// </summary>
        SignInExpired = 8

    }
}
