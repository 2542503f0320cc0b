/*
 * Checks the game's startup and the services it relies on: saved progress, windows, asset bundles,
 * texts by language, item and scene data, files, coroutines and delays, the device ad id, HTTP
 * requests, sound and a character's timer. Every test runs against the one game that Play starts
 * for the whole run, so a test that changes the language, time scale, sound or environment
 * restores it in a finally block. Frame counts set the timing: a timer advances one second of game
 * time over 30 frames. Server replies are awaited with Play.Until, which polls for up to ten
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The start and the services the game rests on: bundles, texts, data, files, coroutines, requests.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void TheStartSetsEveryManagerGoingAndOpensTheStartWindow()
    {
        Play.Frames(1);
        // After the first start, Mission1 is recorded as open in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt(MissionName.Mission1.ToString(), 0));
        Assert.NotNull(UIRoot.Instance);
        Assert.NotNull(Play.Window<Window_Start>(WindowName.Window_Start));
        Assert.NotNull(SoundManager.Instance.m_ASEffect);
        Assert.True(GameDataManager.ServerBackInfo);
        // The ad-info request asks for the cn variant, following the Chinese LANG that Play sets.
        // Since(0) reads the whole log from the start of the run.
        Assert.Contains("[ad-info server] GET /adinfo/cn", Play.Since(0));
    }

    [Fact]
    public void BundlesLoadOnceAndGiveAssetsAndLevels()
    {
        // A bundle that is already loaded is not loaded again, so the async call gives null.
        Assert.Null(AssetBundleManager.Instance.LoadAssetBundleAsync(AssetBundleNames.gamedatas));
        Assert.NotNull(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "LanguageText"));

        UnityEngine.Object loaded = null;
        // Both the asset load and the level load finish within one frame, so loaded is still null
        // until that frame is stepped.
        GameManager.Instance.StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, "Mission7", asset => loaded = asset));
        Assert.Null(loaded);
        bool levelLoaded = false;
        GameManager.Instance.StartCoroutine(AssetBundleManager.Instance.LoadLevelAsync(AssetBundleNames.prefabs, "Ending", LoadSceneMode.Single, () => levelLoaded = true));
        Play.Frames(1);
        Assert.Equal("Mission7", loaded.name);
        Assert.True(levelLoaded);
        Assert.Equal("Ending", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ABundleNotLoadedLogsAndGivesNull()
    {
        // 99 is an enum value with no name, so the logged bundle name is the number itself.
        AssetBundleNames notLoaded = (AssetBundleNames)99;
        int mark = Play.Mark();
        Assert.Null(AssetBundleManager.Instance.LoadAsset<TextAsset>(notLoaded, "LanguageText"));
        Assert.Null(AssetBundleManager.Instance.LoadAssetAsync<TextAsset>(notLoaded, "LanguageText"));
        Assert.Null(AssetBundleManager.Instance.LoadLevelAsync(notLoaded, "Ending"));
        Assert.Contains("There is no asset with name \"LanguageText\"", Play.Since(mark));
        Assert.Contains("There is no AssetBundle with name \"99", Play.Since(mark));
    }

    [Fact]
    public void TextsComeInTheLanguageSavedAtTheFirstStart()
    {
        Assert.Equal("感谢游玩！如果喜欢这款游戏，请给我们一个好评吧！", LanguageManager.Instance.GetText("2049"));
        Assert.Equal("开始游戏", Play.Window<Window_Start>(WindowName.Window_Start).m_StartText.text);
        int mark = Play.Mark();
        // An unknown text ID gives null and logs the ID.
        Assert.Null(LanguageManager.Instance.GetText("9999"));
        Assert.Contains("ID = 9999 Language Not Found", Play.Since(mark));
    }

    [Fact]
    public void AFirstStartTakesTheSystemLanguageAndLaterStartsKeepIt()
    {
        int saved = GameDataManager.Language;
        try
        {
            // -1 means no language is saved, so Init takes it from LANG, saves it, and a later
            // Init with another LANG keeps German.
            GameDataManager.Language = -1;
            Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
            LanguageManager first = new LanguageManager();
            first.Init();
            Assert.Equal("Hinweis", first.GetText("2001"));
            Assert.Equal("Danke fürs Spielen! Wenn dir das Spiel gefällt, bewerte uns bitte!", first.GetText("2049"));

            Environment.SetEnvironmentVariable("LANG", "ko_KR.UTF-8");
            LanguageManager later = new LanguageManager();
            later.Init();
            Assert.Equal("Hinweis", later.GetText("2001"));

            GameDataManager.Language = -1;
            // A system language the game has no texts for gives the English ones, and Init also
            // reads a saved value set directly, as the value 3 shows.
            Environment.SetEnvironmentVariable("LANG", "pt_BR.UTF-8");
            LanguageManager other = new LanguageManager();
            other.Init();
            Assert.Equal("Hint", other.GetText("2001"));

            GameDataManager.Language = 3;
            other.Init();
            Assert.Equal("Hinweis", other.GetText("2001"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
            GameDataManager.Language = saved;
        }
    }

    [Fact]
    public void BagItemsGiveTheirTypeAndSprites()
    {
        ItemInfo note = GameDataManager.GetItemInfo("Note");
        Assert.Equal(ItemType.Clue, note.m_ItemType);
        Assert.Equal("Note", note.m_Sprite.name);
        Assert.Equal("NoteBig", note.m_BigSprite.name);
        // An item without a big sprite gives null for it, and an unknown item gives null and logs
        // its name.
        Assert.Null(GameDataManager.GetItemInfo("Key").m_BigSprite);
        int mark = Play.Mark();
        Assert.Null(GameDataManager.GetItemInfo("Sword"));
        Assert.Contains("Sword", Play.Since(mark));
    }

    [Fact]
    public void EachSceneKeepsWhetherItWasOperated()
    {
        // The operated flag is kept per scene name and is false until saved, with no cross-over to
        // other names.
        Assert.False(GameDataManager.GetOperationData("Hall"));
        GameDataManager.SaveOperationData("Hall");
        Assert.True(GameDataManager.GetOperationData("Hall"));
        Assert.False(GameDataManager.GetOperationData("Attic"));
        Assert.False(GameDataManager.GetOperationData(MissionName.Mission1.ToString()));
    }

    [Fact]
    public void FilesAreReplacedReadAndDeleted()
    {
        // The first text is longer, so reading "second" shows that the write replaces the file
        // rather than overwriting it in place. A deleted file reads as an empty string.
        Assert.True(FileManager.WriteFile("save.txt", "a longer first text"));
        FileManager.WriteFile("save.txt", "second");
        Assert.Equal("second", FileManager.ReadFile("save.txt"));
        FileManager.DeleteFile("save.txt");
        Assert.Equal(string.Empty, FileManager.ReadFile("save.txt"));
    }

    [Fact]
    public void ACoroutineNameRunsOneCoroutineAtATime()
    {
        int first = 0, second = 0;
        // A second coroutine under the same name stops the first. Each runs its first step when
        // added, so first stays at 1 while second reaches 1 + 3 = 4 frames, and removing it stops
        // the count.
        CoroutineManager.Instance.AddCoroutine("count", Count(() => first++));
        CoroutineManager.Instance.AddCoroutine("count", Count(() => second++));
        Play.Frames(3);
        Assert.Equal(1, first);
        Assert.Equal(4, second);
        CoroutineManager.Instance.RemoveCoroutine("count");
        Play.Frames(3);
        Assert.Equal(4, second);
    }

    private static IEnumerator Count(Action step)
    {
        while (true)
        {
            step();
            yield return null;
        }
    }

    [Fact]
    public void DelaysWaitFramesAndSecondsOfGameTime()
    {
        bool afterFrames = false, afterSeconds = false;
        // A whole-number delay counts frames: it has not fired after two frames and fires on the
        // third.
        CoroutineManager.Instance.DelayStart(3, () => afterFrames = true);
        Play.Frames(2);
        Assert.False(afterFrames);
        Play.Frames(1);
        Assert.True(afterFrames);

        GameManager.Instance.GameTimeScale(0.5f);
        try
        {
            // At a time scale of 0.5, one second of game time takes 60 frames, so the delay has
            // not fired at 58 frames and has fired by 61.
            CoroutineManager.Instance.DelayStart(1f, () => afterSeconds = true);
            Play.Frames(58);
            Assert.False(afterSeconds);
            Play.Frames(3);
            Assert.True(afterSeconds);
        }
        finally
        {
            GameManager.Instance.GameTimeScale(1f);
        }
    }

    [Fact]
    public void TheDeviceAdIdIsTheUpperCaseMd5OfTheAndroidId()
    {
        string androidId = new AndroidJavaObject("android.provider.Settings$Secure").CallStatic<string>("getString", null, "android_id");
        // Convert.ToHexString gives upper-case hex, which is the form the game's id is expected to
        // take.
        Assert.Equal(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(androidId))), AdManager.GetAdMobID());
    }

    [Fact]
    public void TheAdInfoRequestDecodesTheServersAnswer()
    {
        GameManager.AdInfo info = null;
        HttpRequestManager.Instance.Request<GameManager.AdInfo>(AppConst.AdUrl, answer => info = answer, true, false);
        Play.Until(() => info != null);
        Assert.True(info.time > 0);
    }

    /// <summary>Takes connections and never answers.</summary>
    private static readonly TcpListener s_SilentServer = new TcpListener(IPAddress.Loopback, 0);

    [Fact]
    public void AFailedRequestGivesTheDefaultAndAsksAgain()
    {
        // A free port is taken and then released, so the request is refused at once and gives one
        // default AdInfo with time 0.
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        string closedUrl = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/";
        closed.Stop();
        List<GameManager.AdInfo> refused = new List<GameManager.AdInfo>();
        HttpRequestManager.Instance.Request<GameManager.AdInfo>(closedUrl, refused.Add, true, false);
        Play.Until(() => refused.Count > 0);
        Assert.Equal(0, Assert.Single(refused).time);

        s_SilentServer.Start();
        List<GameManager.AdInfo> timedOut = new List<GameManager.AdInfo>();
        // The silent server accepts but never replies: no answer by 290 frames, a default by 310,
        // and a second one by 620 as the request is repeated.
        HttpRequestManager.Instance.Request<GameManager.AdInfo>("http://127.0.0.1:" + ((IPEndPoint)s_SilentServer.LocalEndpoint).Port + "/", timedOut.Add, true, true);
        Play.Frames(290);
        Assert.Empty(timedOut);
        Play.Frames(20);
        Assert.Equal(0, Assert.Single(timedOut).time);
        Play.Frames(310);
        Assert.Equal(2, timedOut.Count);
    }

    [Fact]
    public void SoundsFollowGameTimeAndStaySilentWhileSoundIsOff()
    {
        SoundManager sound = SoundManager.Instance;
        sound.PlaySuccess();
        Assert.Equal("success", sound.m_ASEffect.clip.name);
        sound.PlayFailed();
        Assert.Equal("failed", sound.m_ASEffect.clip.name);
        // Both audio sources take their pitch from the game time scale.
        GameManager.Instance.GameTimeScale(0.5f);
        Assert.Equal(0.5f, sound.m_ASBGM.pitch);
        Assert.Equal(0.5f, sound.m_ASEffect.pitch);
        GameManager.Instance.GameTimeScale(1f);

        // With sound off, the effect is not played, and the clip stays the last one set.
        GameDataManager.IsOpenSound = false;
        try
        {
            sound.PlayEffect(SoundName.button);
            Assert.Equal("failed", sound.m_ASEffect.clip.name);
        }
        finally
        {
            GameDataManager.IsOpenSound = true;
        }
        sound.PlayEffect(SoundName.button);
        Assert.Equal("button", sound.m_ASEffect.clip.name);
    }

    /// <summary>
    /// Exposes the protected m_timer for the test.
    /// </summary>
    private class Character : ChacaterBase
    {
        public float Timer { get { return m_timer; } }
    }

    [Fact]
    public void ACharactersTimerCountsGameTimeOnly()
    {
        Character character = new GameObject("Girl").AddComponent<Character>();
        // 30 frames add one second of game time, while 30 frames at a time scale of 0 add nothing.
        Play.Frames(30);
        Assert.Equal(1f, character.Timer, 3);
        GameManager.Instance.GameTimeScale(0f);
        Play.Frames(30);
        GameManager.Instance.GameTimeScale(1f);
        Assert.Equal(1f, character.Timer, 3);
        UnityEngine.Object.Destroy(character.gameObject);
    }
}
