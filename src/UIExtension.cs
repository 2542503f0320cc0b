/*
 * SetText looks up a Text's string by the id's number, e.g. TextID.BtnStart as "2017"; Visible and
 * Invisible change only an Image's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIExtension
{
    /// <summary>
    /// The text of that id, in the game's language.
    /// </summary>
    public static void SetText(this Text Text, TextID Id)
    {
        Text.text = LanguageManager.Instance.GetText(((int)Id).ToString());
    }

    public static void Visible(this Image Image)
    {
        SetAlpha(Image, 1);
    }

    public static void Invisible(this Image Image)
    {
        SetAlpha(Image, 0);
    }

    private static void SetAlpha(Image Image, float Alpha)
    {
        // Color is a struct, so a copy is changed and written back.
        Color color = Image.color;
        color.a = Alpha;
        Image.color = color;
    }
}
