/*
 * Shows the end-of-mission result screen, with a success or failure figure and matching buttons.
 * Init builds the tweens once: bouncing text drops, a looping flip on the success figure, a slide
 * on the failure figure and looping hair swings. Open restarts the tweens for the chosen result.
 * Open also closes windows that could overlap, notes whether the bottom banner was showing and
 * swaps it for the rectangular banner. Close reverses that swap and hides both result groups.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class Window_BackUI : WindowBase
{
    public GameObject m_SuccessGo;
    public GameObject m_FailedGo;

    public RectTransform m_FailedTextTrans;
    public RectTransform m_SuccessTextTrans;
    public RectTransform m_SuccessTrans;
    public RectTransform m_FailedTrans;

    /// <summary>
    /// Loops forever from Init. Every 0.4 s it switches the success figure between normal and
    /// mirrored scale and toggles the eye image, so one full cycle takes 0.8 s.
    /// </summary>
    private Sequence successSeq;
    
    /// <summary>
    /// Open uses index 1 for the next button on Mission20 and index 0 on every other mission.
    /// </summary>
    public Sprite[] m_evaluationSpite;

    public Image m_Btn_Next;

    /// <summary>
    /// The first two images swing to -10 degrees and the rest to +10, so the two groups swing in
    /// opposite directions.
    /// </summary>
    public Image[] m_hairImage;
    /// <summary>
    /// Set by Open before it hides the bottom banner, so Close can show that banner again only if
    /// it was up.
    /// </summary>
    private bool m_PreShowBanner;

    public Image m_eyeImage;
    
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // These tweens are not auto-killed, so Open can replay them with DORestart on each
        // result; a killed tween could not be restarted.
        m_FailedTextTrans.DOAnchorPosY(-80, 0.5f).SetEase(Ease.OutBounce).SetAutoKill(false);
        m_SuccessTextTrans.DOAnchorPosY(-80, 0.5f).SetEase(Ease.OutBounce).SetAutoKill(false);

        successSeq=DOTween.Sequence();
        successSeq.AppendInterval(0.4f);
        successSeq.AppendCallback(() =>
        {
            m_SuccessTrans.localScale=new Vector3(1,1,1);
            m_eyeImage.gameObject.SetActive(true);
        });
        successSeq.AppendInterval(0.4f);
        successSeq.AppendCallback(() =>
        {
            m_SuccessTrans.localScale=new Vector3(-1,1,1);
            m_eyeImage.gameObject.SetActive(false);
        });
        successSeq.SetLoops(-1);

        // Slides the failure figure to y -200 over 2 s. It is not auto-killed, so Open can replay
        // it with DORestart.
        m_FailedTrans.DOAnchorPosY(-200, 2f).SetAutoKill(false);

        // Each image gets its own endless sequence: it turns out over 0.2 s, then back to zero
        // over 0.2 s.
        for (int i = 0; i < m_hairImage.Length; i++)
        {
            var hair = m_hairImage[i];
            Sequence hairSeq = DOTween.Sequence();
            if (i < 2)
            {
                hairSeq.Append(hair.transform.DOLocalRotate(new Vector3(0, 0, -10), 0.2f));
            }
            else
            {
                hairSeq.Append(hair.transform.DOLocalRotate(new Vector3(0, 0, 10), 0.2f));
            }
            hairSeq.Append(hair.transform.DOLocalRotate(new Vector3(0,0,0), 0.2f));
            hairSeq.SetLoops(-1);
        }
    }

    public void Open(bool isSuccess)
    {
        WindowManager.Instance.CloseWindow(WindowName.Window_Tips);
        WindowManager.Instance.CloseWindow(WindowName.Window_AdRemove);
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).Btn_OtherClose();
        // This has to be read before HideBanner below, or the earlier banner state would be lost.
        m_PreShowBanner = AdManager.Instance.m_ShowingBanner;
        UIRoot.Instance.rectBanner.gameObject.SetActive(true);
        AdManager.Instance.ShowRectBanner();
        AdManager.Instance.HideBanner();
        if (isSuccess)
        {
            
            // A success is ignored while the failure group is active, and the else branch does the
            // same the other way round. Close turns both groups off, so the next Open can show
            // either one.
            if (!m_FailedGo.gameObject.activeSelf)
            {
                
                m_SuccessGo.SetActive(true);
                m_SuccessTextTrans.DORestart();
                SoundManager.Instance.PlaySuccess();
                // On Mission20 the next button gets the other sprite, and Btn_Next then opens the
                // rating link instead of moving on.
                if (MissionManager.Instance.m_MissionNow.m_MissionName == MissionName.Mission20)
                {
                    m_Btn_Next.sprite = m_evaluationSpite[1];
                }
                else
                {
                    m_Btn_Next.sprite = m_evaluationSpite[0];
                }
            }
        }
        else
        {
            
            if (!m_SuccessGo.gameObject.activeSelf)
            {
                
                m_FailedGo.SetActive(true);
                
                m_FailedTextTrans.DORestart();
                SoundManager.Instance.PlayFailed();
                m_FailedTrans.DORestart();
            }
        }
    }

    public override void Close()
    {
        base.Close();
        m_SuccessTrans.DOPause();
        m_SuccessGo.SetActive(false);
        m_FailedGo.SetActive(false);
        AdManager.Instance.HideRectBanner();
        AdManager.Instance.HideBanner();
        if (m_PreShowBanner)
        {
            AdManager.Instance.ShowBanner();
        }
    }

    public void Btn_Home()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        GameManager.Instance.BackToStart();
        Close();
    }

    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Replays the current mission by going to it again by name.
        GameManager.Instance.GoTo(MissionManager.Instance.m_MissionNow.m_MissionName);
        Close();
    }

    public void Btn_Next()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // On Mission20 this opens the rating link and leaves the window open. On any other mission
        // it closes the window first and then moves to the next mission.
        if (MissionManager.Instance.m_MissionNow.m_MissionName == MissionName.Mission20)
        {
            Application.OpenURL(AppConst.LikeUrl);
            SoundManager.Instance.PlayEffect(SoundName.button);
        }
        else
        {
            Close();
            GameManager.Instance.GoNext();
        }
    }

    public void Btn_GetHint()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Hides the rectangular banner while the hint flow runs. Each branch below passes a
        // callback that shows it again.
        AdManager.Instance.HideRectBanner();
        
        // With ads on and no rating yet, the rating prompt comes first. If that does not apply and
        // IsGetTip is set, the tips window opens directly. In every other case the ad confirmation
        // is shown.
        if (GameDataManager.IsShowAd && !GameDataManager.IsApprise)
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm(() =>
            {
                AdManager.Instance.ShowRectBanner();
            });
        }
        else if (GameDataManager.IsGetTip)
        {
            WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips).SetCloseCallBack(() =>
            {
                AdManager.Instance.ShowRectBanner();
            });
        }
        else
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowADConfirm(() =>
            {
                AdManager.Instance.ShowRectBanner();
            });
        }
    }
    
}
