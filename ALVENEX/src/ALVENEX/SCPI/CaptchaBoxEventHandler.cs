namespace ALVENEX.SCPI
{
    /// <summary>
    /// Shows (isDisplay true) or hides the captcha the cloud link sends, for validity milliseconds.
    /// </summary>
    public delegate void CaptchaBoxEventHandler(bool isDisplay, string captcha, int validity);
}
