/*
 * Loads localized strings from the "LanguageText" JSON table, where column 0 of each row is the
 * text id and the current language index selects the translation column. Init reads the saved
 * index, or detects one from the system language and saves it, then fills the lookup. GameDatas
 * and GameData describe the JSON shape shared with the bag-item table.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    private static LanguageManager m_Instance;
    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }

    private Dictionary<string, string> m_TextDic = new Dictionary<string, string>();
    private int m_LanguageNow;

    public void Init()
    {
        m_LanguageNow = GameDataManager.Language;
        if (m_LanguageNow == -1)
        {
            m_LanguageNow = GameDataManager.Language = GetNowLanguage();
        }
        RefreshTexts();
    }

    public void RefreshTexts()
    {
        TextAsset asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "LanguageText");
        GameDatas gameDatas = JsonUtility.FromJson<GameDatas>(asset.text);
        m_TextDic.Clear();
        for (int i = 0; i < gameDatas.Infos.Length; i++)
        {
            // Each row needs at least m_LanguageNow + 1 entries, e.g. index 7 needs eight columns;
            // clearing first lets this run again after a language change.
            m_TextDic.Add(gameDatas.Infos[i].Texts[0], gameDatas.Infos[i].Texts[m_LanguageNow]);
        }
    }

    public string GetText(string id)
    {
        string text = string.Empty;
        if (!m_TextDic.TryGetValue(id, out text))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", id));
        }
        // A missing id logs an error and returns null, because TryGetValue sets the out value to
        // null when the key is absent.
        return text;
    }
    private int GetNowLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                return 1;
            case SystemLanguage.English:
                return 2;
            case SystemLanguage.German:
                return 3;
            case SystemLanguage.Russian:
                return 4;
            case SystemLanguage.French:
                return 5;
            case SystemLanguage.Japanese:
                return 6;
            case SystemLanguage.Korean:
                return 7;
            default:
                // Any other system language falls back to column 2, the same as English.
                return 2;
        }
    }
}

[System.Serializable]
public class GameDatas
{
    public GameData[] Infos;
}
[System.Serializable]
public class GameData
{
    public string[] Texts;
}
