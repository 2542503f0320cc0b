using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The root of the UI, built from its prefab: the mission, pop and window layers, the banners and
/// the covers over them.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }

    #region 变量

    public Canvas m_Canvas;
    public RectTransform m_MissionPanel;
    public RectTransform m_PopPanel;
    public BottomBanner rectBanner;
    public BottomBanner bottomBanner;

    public Image m_BlackImage;
    public Image m_PopBgImage;
    public GameObject m_LoadingGo;
    public Text m_FloatingText;

    /// <summary>
    /// The screen's size in canvas units.
    /// </summary>
    public Vector2 m_FullScreenSize;

    private const float FadeTime = 0.3f;
    private const float FloatingTextTime = 2f;

    #endregion

    public void Init()
    {
        Instance = this;
        m_FullScreenSize = new Vector2(Screen.width, Screen.height) / m_Canvas.scaleFactor;
        m_BlackImage.color = new Color(0, 0, 0, 0);
        m_BlackImage.gameObject.SetActive(false);
        m_LoadingGo.SetActive(false);
        m_FloatingText.gameObject.SetActive(false);
        rectBanner.gameObject.SetActive(false);
        bottomBanner.gameObject.SetActive(false);
        HidePops();
    }

    #region 黑屏

    /// <summary>
    /// Fades the black cover in, then calls back.
    /// </summary>
    public void ShowBlack(bool Immediately, Action CallBack)
    {
        m_BlackImage.gameObject.SetActive(true);
        m_BlackImage.Invisible();
        Fade(1, Immediately, CallBack);
    }

    /// <summary>
    /// Fades the black cover out, then calls back.
    /// </summary>
    public void HideBlack(bool Immediately, Action CallBack)
    {
        Fade(0, Immediately, () =>
        {
            m_BlackImage.gameObject.SetActive(false);
            if (CallBack != null)
            {
                CallBack();
            }
        });
    }

    private void Fade(float Alpha, bool Immediately, Action CallBack)
    {
        TweenCallback onFaded = () =>
        {
            if (CallBack != null)
            {
                CallBack();
            }
        };
        if (Immediately)
        {
            m_BlackImage.color = new Color(0, 0, 0, Alpha);
            onFaded();
            return;
        }
        m_BlackImage.DOFade(Alpha, FadeTime).OnComplete(onFaded);
    }

    #endregion

    #region Loading

    /// <summary>
    /// A clear cover that takes every tap while a purchase runs.
    /// </summary>
    public void ShowTransLoading()
    {
        m_LoadingGo.SetActive(true);
    }

    /// <summary>
    /// The clear cover has nothing to fade, so it goes at once either way.
    /// </summary>
    public void CloseLoading(bool Immediately)
    {
        m_LoadingGo.SetActive(false);
    }

    #endregion

    /// <summary>
    /// A short message; with AutoHide it fades away.
    /// </summary>
    public void ShowFloatingText(TextID Id, bool AutoHide)
    {
        m_FloatingText.SetText(Id);
        Debug.Log("FloatingText:" + m_FloatingText.text);
        m_FloatingText.gameObject.SetActive(true);
        m_FloatingText.color = new Color(1, 1, 1, 1);
        if (AutoHide)
        {
            m_FloatingText.DOFade(0, FloatingTextTime).OnComplete(() => m_FloatingText.gameObject.SetActive(false));
        }
    }

    #region Pops

    /// <summary>
    /// Shows the pop layer, with the dark background of the pop's size when HasBg.
    /// </summary>
    public void ShowPops(bool HasBg, Vector2 Size)
    {
        m_PopPanel.gameObject.SetActive(true);
        m_PopBgImage.gameObject.SetActive(HasBg);
        m_PopBgImage.GetComponent<RectTransform>().sizeDelta = Size;
    }

    public void HidePops()
    {
        m_PopPanel.gameObject.SetActive(false);
        m_PopBgImage.gameObject.SetActive(false);
    }

    #endregion
}
