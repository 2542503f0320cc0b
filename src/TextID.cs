/// <summary>
/// Each value is the id of its row in gamedatas/LanguageText.
/// </summary>
public enum TextID
{
    BtnTip = 2001,
    TipText = 2002,
    BtnRestorePurchase = 2003,
    BtnAppraise = 2004,
    BtnCancel = 2005,
    BtnRemoveAd = 2006,
    PurchaseSuccess = 2007,
    PurchaseFailed = 2008,
    RestoreSuccess = 2009,
    RestoreFailed = 2010,
    AdNotReady = 2011,
    ConnectionFailed = 2012,
    AppraiseConfirm = 2013,
    ADConfirm = 2014,
    BtnConfirm = 2015,
    BtnResume = 2016,
    BtnStart = 2017,
}
