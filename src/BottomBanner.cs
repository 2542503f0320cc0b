/*
 * Shows a house-ad banner with a randomly chosen sprite, hides it and stops it catching taps, and
 * on a click opens the store page that matches the sprite last shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class BottomBanner : MonoBehaviour
{
    public Image m_BannerImage;
    public Sprite[] m_BannerSprite;
    /// <summary>
    /// Remembers which sprite ShowBanner picked, so a later click opens the page that matches it.
    /// </summary>
    int bannerIndex;
    public void ShowBanner ()
    {
        // Next excludes its upper bound, so with four sprites the index runs from 0 to 3, one for
        // each page in Btn_AdClick.
        int resultIndex = new System.Random().Next(0, m_BannerSprite.Length);
        m_BannerImage.raycastTarget = true;
        m_BannerImage.Visible();
        m_BannerImage.sprite = m_BannerSprite[resultIndex];
        bannerIndex = resultIndex;
    }

    public void HiddenBanner ()
    {
        // Turning off raycastTarget keeps the hidden image from taking taps.
        m_BannerImage.raycastTarget = false;
        m_BannerImage.Invisible();
    }
    public void Btn_AdClick ()
    {
       SoundManager.Instance.PlayEffect(SoundName.button);
        string url = string.Empty;
        if (bannerIndex==0)
        {
            url = "https://play.google.com/store/apps/details?id=com.norvario.room17.ggplay";
           
        }
        else if (bannerIndex == 1)
        {
            url = "https://play.google.com/store/apps/details?id=com.norvario.room14.ggplay";
        }
        else if (bannerIndex == 2)
        {
            url = "https://play.google.com/store/apps/details?id=com.norvario.room12.ggplay";
           
        }
        else if (bannerIndex == 3)
        {
            url = "https://play.google.com/store/apps/details?id=com.norvario.room16.ggplay";
        }
       Application.OpenURL(url);
    }
}
