// The game's jobs, driven as the host drives them: through the example's scene, by taps and messages.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, but the stub's object list, PlayerPrefs and Console
/// are static and shared. The constructor therefore clears what the previous test left before it
/// builds a fresh Game.
/// </summary>
public class GameTests
{
    readonly StringWriter console = new();
    readonly Game game;

    public GameTests()
    {
        // Every object of a Game lies under its Canvas, so removing the Canvas takes the old scene
        // out of GameObject.Find. In the first test nothing is found and the call returns.
        UnityEngine.Object.DestroyImmediate(GameObject.Find("Canvas"));    // the scene of the test before
        PlayerPrefs.DeleteAll();
        // The console is redirected before the Game is built, so output written during Start is
        // captured too.
        Console.SetOut(console);
        game = new Game();
    }

    UIFunctionController UI => game.UI;
    MainController Main => game.Main;
    string[] Pages => game.Pages.Select(page => page.name).ToArray();
    /// <summary>
    /// Several tests compare these lines in full, so any extra output fails them.
    /// </summary>
    string[] Lines => console.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    /// <summary>
    /// Sends a line aimed at the UIFunctionController object, for example Send("JumpUI_Panel 2").
    /// </summary>
    void Send(string line) => game.Step("UIFunctionController " + line);
    static string SpriteOf(string name) => GameObject.Find(name).GetComponent<Image>().sprite.name;
    static IEnumerable<Transform> Children(Transform parent) => Enumerable.Range(0, parent.childCount).Select(parent.GetChild);

    /// <summary>
    /// For each mark, sets the scroll offset, runs one frame so Update can choose the page sprite,
    /// then checks that sprite.
    /// </summary>
    void AssertPageMarks(RectTransform content, Image page, params (float x, string sprite)[] marks)
    {
        foreach (var (x, sprite) in marks)
        {
            content.anchoredPosition3D = new Vector3(x, 0, 0);
            game.Frame();
            Assert.Equal(sprite, page.sprite.name);
        }
    }

    [Fact]
    public void StartOpensOnlyTheStartPageAndBuildsTheLevelButtonsAndTheAlbum()
    {
        // After Start, only the start page is open.
        Assert.Equal(new[] { "UI_start" }, Pages);
        Assert.All(UI.AllLevelBtn, button => Assert.NotNull(button.transform.GetChild(0).GetComponent<Image>().sprite));
        // Range(2, 24) yields 2 to 25, the album entry names in order.
        Assert.Equal(Enumerable.Range(2, 24).Select(i => i.ToString()), Children(UI.PhotoParent.transform).Select(entry => entry.name));
    }

    [Fact]
    public void JumpUIPanelOpensOnePageAloneAndMinusOneClosesThemAll()
    {
        Send("JumpUI_Panel 2");
        Assert.Equal(new[] { "UI_photo" }, Pages);
        Send("JumpUI_Panel -1");
        Assert.Empty(Pages);
    }

    [Fact]
    public void LevelPageOpensTheButtonsUpToHighLevelAndMarksItsPage()
    {
        PlayerPrefs.SetInt("HIGHLEVEL", 2);
        Send("UpdateLevelBtn");
        for (int i = 0; i < 25; i++)
        {
            // With HIGHLEVEL at 2, buttons 0 to 2 are enabled and white and the rest are disabled
            // and grey. The child sprites are named 1 to 25.
            Assert.Equal(i <= 2, UI.AllLevelBtn[i].GetComponent<Button>().enabled);
            Assert.Equal(i <= 2 ? new Color(1, 1, 1) : new Color(0.3f, 0.3f, 0.3f), UI.AllLevelBtn[i].GetComponent<Image>().color);
            Assert.Equal((i + 1).ToString(), UI.AllLevelBtn[i].transform.GetChild(0).GetComponent<Image>().sprite.name);
        }
        Send("JumpUI_Panel 1");
        // btn_level3 is disabled, so the tap is refused and the level page stays open.
        game.Step("btn_level3");
        Assert.Equal(new[] { "UI_level" }, Pages);
        // Each pair straddles a point where the mark changes: -1100 still shows page1 while -1101
        // shows page2, and -4100 shows page4 while -4101 shows page5.
        AssertPageMarks(UI.LevelContent, UI.LevelPage, (-1100, "page1"), (-1101, "page2"), (-2101, "page3"), (-4100, "page4"), (-4101, "page5"));
    }

    [Fact]
    public void LevelsPlayOneAtATimeAndAReachedLevelOpensOnTheLevelPage()
    {
        PlayerPrefs.SetInt("HIGHLEVEL", 3);
        Send("UpdateLevelBtn");
        Send("JumpUI_Panel 1");
        // The button is now enabled, so the tap loads level 3, which closes every page.
        game.Step("btn_level3");
        Assert.Empty(Pages);
        Assert.Equal(new[] { "Level3" }, Main.AllLevel.Where(level => level.activeSelf).Select(level => level.name));
        Send("PlayGameNext");
        Send("PlayGameAgain");
        // Next followed by Again ends on Level4. LoadLevel(4) raised HIGHLEVEL to 4, which opens
        // buttons 0 to 4.
        Assert.Equal(new[] { "Level4" }, Main.AllLevel.Where(level => level.activeSelf).Select(level => level.name));
        Assert.Equal(5, UI.AllLevelBtn.Count(button => button.GetComponent<Button>().enabled));
        Send("SelectLevel 24");
        // Next after the last level, index 24, opens the ending page alone.
        Send("PlayGameNext");
        Assert.Equal(new[] { "UI_ending" }, Pages);
    }

    [Fact]
    public void AlbumEntryOpensItsPhotoWhenMadeElseTheVideoDialogForIt()
    {
        // This is the key that EventLogic sets for an entry that has been made.
        PlayerPrefs.SetInt("PHOTOITEM4", 1);
        Send("UpdatePhotoPanel");
        // Refreshing keeps 24 entries instead of adding a second set.
        Assert.Equal(24, UI.PhotoParent.transform.childCount);
        Send("JumpUI_Panel 2");
        Assert.Equal("photo_null", SpriteOf("6"));
        // PhotoButtonEvent turns the name "4" into the index of the big photo, which opens over
        // the album.
        game.Step("4");
        Assert.Equal(new[] { "UI_photo", "UI_bigPhoto" }, Pages);
        Assert.Equal("png_photo/4", SpriteOf("4"));
        Assert.Equal("png_photo/4", UI.UI_bigPhoto.transform.GetChild(0).GetComponent<Image>().sprite.name);
        // An unmade entry opens the video dialog, and watching the video passes the entry's name,
        // 6, to the SDK.
        game.Step("6");
        Assert.Contains("UI_isMovieShow", Pages);
        Send("WatchMovieAD");
        Assert.Contains("Android LoadRewardVideo(6)", Lines);
        AssertPageMarks(UI.PhotoContent, UI.PhotoPage, (-1070, "page1"), (-1071, "page2"), (-2091, "page3"), (-3132, "page4"));
    }

    [Fact]
    public void RewardedVideoGivesTheLevelHintForTheVideoButtonsElseTheEntrysHint()
    {
        Send("SelectLevel 0");
        game.Step("btn_movie");
        // The stub answers LoadRewardVideo at once through SDKADBack with the tapped button's
        // name, and the level hint page opens.
        Send("WatchMovieAD");
        Assert.Equal(new[] { "Android LoadRewardVideo(btn_movie)", "Android HideInterstitial(false)" }, Lines.Where(line => line.StartsWith("Android")));
        Assert.Equal(new[] { "UI_isMovieShow", "UI_hint" }, Pages);
        Send("JumpUI_Panel 5");
        game.Step("btn_movie_defeat");
        Send("WatchMovieAD");
        // The defeat page's video button also adds a hint, so there are now two lines.
        Assert.Equal(2, UI.HintParentObj.childCount);
        Send("JumpUI_Panel 2");
        game.Step("3");
        // For an album entry, the answer opens that entry's photo hint instead.
        Send("WatchMovieAD");
        Assert.Contains("UI_photoHint", Pages);
    }

    [Fact]
    public void EachLevelHintShowsOneMoreUpToTheLevelsHintsCountedPerLevel()
    {
        string[] Hints() => Children(UI.HintParentObj).Select(hint => hint.GetComponent<Text>().text).ToArray();
        Send("SelectLevel 1");
        Send("LoadCurrentLevelHint");
        Assert.Equal(new[] { "窗台上的花盆可以移动" }, Hints());
        Send("LoadCurrentLevelHint");
        Send("LoadCurrentLevelHint");
        // Three requests give only two lines, because the count stops at level 1's two hints.
        Assert.Equal(new[] { "窗台上的花盆可以移动", "花盆下面有一张纸条" }, Hints());
        Send("SelectLevel 0");
        Send("LoadCurrentLevelHint");
        // Level 0 starts again from one line instead of continuing level 1's count.
        Assert.Single(Hints());
        Send("SelectLevel 5");
        Send("LoadCurrentLevelHint");
        // Level 5 opens the hint page with no lines.
        Assert.Empty(Hints());
        Assert.Equal(new[] { "UI_hint" }, Pages);
    }

    [Fact]
    public void PhotoHintShowsTheEntrysText()
    {
        Send("ShowPhotoHint 3");
        Assert.Equal("在第三关的书架上寻找碎片", UI.PhotoHint.text);
        Assert.Contains("UI_photoHint", Pages);
    }

    [Fact]
    public void AwardShowsTheItemWithItsSoundAndCollectingItFillsTheAlbum()
    {
        // The argument is parsed to {0, 5, 0}, where [1] = 5 is the item index.
        Send("AwardInventoryPanel 0,5,0");
        Assert.Equal("png_inventory/key", UI.AwardPng.sprite.name);
        // The award sound plays on source [3].
        Assert.True(Main.AudioList[3].isPlaying);
        Send("AwardInventoryItem");
        Assert.DoesNotContain("UI_award", Pages);
        Send("JumpUI_Panel 2");
        // Collecting marked entry 5 as made, so its photo now shows.
        Assert.Equal("png_photo/5", SpriteOf("5"));

        // With every source disabled, the next award must not try to play.
        Send("StopAudio");
        var item = new GameObject("item");
        item.transform.parent = UI.transform;
        // This is called directly rather than through SendMessage; here [2] = 1 marks the item as
        // already gone.
        UI.AwardInventoryPanel(new[] { 0, 4, 1 }, item);
        // The frame runs before the checks, which lets a Destroy made during the call take effect,
        // so the item leaves UI's children.
        game.Frame();
        Assert.Equal(0, UI.transform.childCount);
        Assert.Contains("UI_award", Pages);
        Assert.DoesNotContain("Can not play a disabled audio source", Lines);

        var events = new[] { 0, 12, 0 };
        var letter = new GameObject("letter");
        letter.transform.parent = UI.transform;
        // Here [2] = 0, so collecting hides the letter and records it as gone.
        UI.AwardInventoryPanel(events, letter);
        Send("AwardInventoryItem");
        Assert.False(letter.activeSelf);
        Assert.Equal(1, events[2]);
    }

    [Fact]
    public void InterstitialIsHiddenOnlyAfterTheDefeatVideoAndShownOtherwise()
    {
        game.Step("btn_movie");
        Send("IsShowInterstitial true");
        Send("IsShowInterstitial false");
        Send("JumpUI_Panel 5");
        game.Step("btn_movie_defeat");
        Send("IsShowInterstitial true");
        game.Step("SDKAdaptController ShowInterstitial");
        // The whole console is compared, which also shows that Start printed nothing.
        Assert.Equal(new[] { "Android HideInterstitial(false)", "Android HideInterstitial(true)", "Android ShowInterstitial()" }, Lines);
    }

    [Fact]
    public void TurnURLOpensTheTapTapAndHykbPagesAndNoOther()
    {
        Send("TurnURL tap");
        Send("TurnURL hykb");
        // Any other name opens nothing.
        Send("TurnURL other");
        Assert.Equal(new[] { "Application.OpenURL https://www.taptap.com/app/166349", "Application.OpenURL https://www.3839.com/a/113103.htm" }, Lines);
    }

    [Fact]
    public void StopAudioSilencesEverySourceAndStartAudioPlaysTheMusic()
    {
        Send("StopAudio");
        Assert.All(Main.AudioList, source => Assert.False(source.enabled));
        Send("StartAudio");
        Assert.All(Main.AudioList, source => Assert.True(source.enabled));
        // StartAudio re-enables all four sources and plays the music on [0].
        Assert.True(Main.AudioList[0].isPlaying);
    }

    [Fact]
    public void QuitGoesToTheApplicationAndExitGameToAndroid()
    {
        Send("QuitGameNow");
        // ExitGame is static and goes straight to the Android stub.
        SDKAdaptController.ExitGame("bye");
        Assert.Equal(new[] { "Application.Quit", "Android ExitGame(bye)" }, Lines);
    }

    [Fact]
    public void LevelLastLogic0ShowsTheLastPicture()
    {
        Send("LevelLastLogic0");
        // Game's constructor hid it; this message shows it.
        Assert.True(UI.LastImage.activeSelf);
    }

    [Fact]
    public void SetSelfSizeTakesTheScreensSizeAndSetSelfSize1ItsSpritesSize()
    {
        Assert.Equal(new Vector2(1080, 1730), GameObject.Find("SetSelfSize").GetComponent<RectTransform>().sizeDelta);
        RectTransform sized = GameObject.Find("SetSelfSize1").GetComponent<RectTransform>();
        // The object is moved off zero first, so the reset that Start makes can be seen.
        sized.anchoredPosition3D = new Vector3(5, 5, 0);
        // Start runs again so that the sizing is applied anew.
        sized.gameObject.SendMessage("Start");
        Assert.Equal(new Vector2(1, 1), sized.sizeDelta);
        Assert.Equal(new Vector3(0, 0, 0), sized.anchoredPosition3D);
    }
}
