/*
 * End-to-end tests that start the game through the Play helpers, drive it with scripted input
 * strings such as "tap Name", "tap " + At(x, y), "drag x1 y1 x2 y2" and "wait seconds", and then
 * check GameState, the objects kept in State, transforms, alpha and animation names, the saved
 * gameData string and the sound and platform lines the game prints. Every test begins with Start,
 * given either no save, a gameData string, or "kept" to go on from what the previous run saved.
 * ToMap, ToLevel and WinLevel carry a test through the shared menu, map and level steps. WaitFor
 * takes a condition and a limit in seconds, and its result is asserted.
 */
using System.IO;
using Spine.Unity;
using UnityEngine;
using Xunit;
using static Play;

public class JobTests
{
    [Fact]
    public void Job01_StartShowsMainMenuWithSwimmingFishAndMusic()
    {
        Start();
        Assert.Equal(GameState.UIStates.MainMenu, GameState.uiState);
        // A plain Start writes this default save. As the later tests show, the two three-digit
        // numbers after b are the B bear's current and highest level, the two after l are the same
        // for the L bear, and the digit after s is 1 with sound on and 0 with it off.
        Assert.Contains("gameData=b001001l001001s1", File.ReadAllText(PlayerPrefs.FileName));
        Assert.Contains("sound: au_music1 MainMenu", Said());
        Assert.True(State.mainMenuObj.activeSelf && State.uiMainMenu.activeSelf && State.backMainMenu.activeSelf);

        GameObject fish = Find("Fish0"), creature = Find("MenuTurtle(Clone)"), strip = Find("MenuStrip");
        // The start positions are taken before waiting, so any movement during the one second
        // shows as a changed x.
        Vector3 fishStart = fish.transform.position, creatureStart = creature.transform.position;
        float stripStart = strip.transform.position.x;
        Run("wait 1");
        Assert.NotEqual(fishStart.x, fish.transform.position.x);
        Assert.NotEqual(creatureStart.x, creature.transform.position.x);
        Assert.NotEqual(stripStart, strip.transform.position.x);
        // A fish past 1.25 of the border comes back at the other side.
        float side = fish.transform.rotation.eulerAngles.y == 180 ? -1 : 1;
        fish.transform.position = new Vector3(2.9f * side, -2, 0);
        Run("wait 0.02");
        // The fish put at 2.9 on one side is expected at 2.25 on the other, the same distance as
        // the menu edges checked below, to one decimal place.
        Assert.Equal(-2.25f * side, fish.transform.position.x, 1);

        // The rope and hook follow the angler.
        Find("BBear").transform.position = new Vector3(-1, 1.5f, 0);
        Run("wait 0.05");
        // The rope's x matches the bear's new x of -1 after 0.05 seconds, and the hook sits at the
        // rope end's height; the menu edges stay at -2.25 and 2.25 wherever the bear is moved.
        Assert.Equal(-1, Find("MenuRope").transform.position.x, 3);
        Assert.Equal(Find("MenuRopeEnd").transform.position.y, Find("MenuHook").transform.position.y, 3);
        Assert.Equal(-2.25f, Find("MenuEdgeLeft").transform.position.x, 3);
        Assert.Equal(2.25f, Find("MenuEdgeRight").transform.position.x, 3);
    }
}

public class MenuJobTests
{
    [Fact]
    public void Job02_SoundButtonMutesUnmutesAndIsSaved()
    {
        Start();
        Run("tap SoundOn", "wait 0.3");
        Assert.Equal(0, AudioListener.volume);
        Assert.True(State.mainMenuSoundOff.activeSelf);
        Assert.False(State.mainMenuSoundOn.activeSelf);
        // The result is dropped so that the following Said() is searched for the map's selection
        // sound.
        Said();
        ToMap();
        // The selection sound still plays when muted, with volume 0.
        Assert.Contains("sound: au_sound SelectBBear volume 0", Said());
        Run("tap Return", "wait 1");
        // After returning to the menu, the muted icon is still the one shown.
        Assert.True(State.mainMenuSoundOff.activeSelf);
        Assert.False(State.mainMenuSoundOn.activeSelf);

        Run("tap SoundOff", "wait 0.3");
        Assert.Equal(1, AudioListener.volume);
        Assert.True(State.mainMenuSoundOn.activeSelf);
        Assert.False(State.mainMenuSoundOff.activeSelf);

        Run("tap SoundOn", "wait 0.3");
        ToLevel();
        WinLevel();
        // Muting again before winning level 1 puts s0 in the save, next to b002002 for the now
        // open second level.
        Assert.Equal("b002002l001001s0", PlayerPrefs.GetString("gameData"));
    }

    [Fact]
    public void Job03_RateSiteAndQuitAskThePlatform()
    {
        Start();
        Said();
        Run("tap Rate");
        // A tapped button shrinks to 0.95 of its scale at once and is back to 1 within 0.2
        // seconds.
        Assert.Equal(0.95f, Find("Rate").transform.localScale.x, 3);
        Run("wait 0.2");
        Assert.Equal(1, Find("Rate").transform.localScale.x, 3);
        Assert.Contains("platform: rate dialog", Said());
        Run("tap Site", "wait 0.2");
        Assert.Contains("platform: developer site", Said());
        // exitRequested stays false until Quit; the YManager stub sets it in AppTryExit.
        Assert.False(Engine.exitRequested);
        Run("tap Quit", "wait 0.2");
        Assert.Contains("platform: exit", Said());
        Assert.True(Engine.exitRequested);
    }

    [Fact]
    public void Job04_ChoosingABearShowsItsLevelMap()
    {
        // The two bears get different level pairs, so each check can tell which bear's save the
        // map loaded.
        Start("b003005l002004s1");
        Said();
        Run("tap BBear", "wait 0.3");
        Assert.Contains("sound: au_sound SelectBBear", Said());
        Assert.Equal("tap", Animation(Find("BBear")));
        Run("wait 1.9");
        // 2.2 seconds after the tap the fader shows but the state is still MainMenu; at 4.2
        // seconds it is SelectLevel.
        Assert.True(Alpha(Find("Fader")) > 0);
        Assert.Equal(GameState.UIStates.MainMenu, GameState.uiState);
        Run("wait 2");
        Assert.Equal(GameState.UIStates.SelectLevel, GameState.uiState);
        Assert.Equal((3, 5), (GameState.currentLevel, GameState.maxLevel));
        Assert.True(State.selectLevelBBear.activeSelf);
        Assert.False(State.selectLevelLBear.activeSelf);

        // A second Start gives a fresh menu, so the L bear is chosen from the same place the B
        // bear was.
        Start("b003005l002004s1");
        Said();
        ToMap("LBear");
        Assert.Contains("sound: au_sound SelectLBear", Said());
        Assert.Equal((2, 4), (GameState.currentLevel, GameState.maxLevel));
        Assert.True(State.selectLevelLBear.activeSelf);
        Assert.False(State.selectLevelBBear.activeSelf);
    }

    [Fact]
    public void Job05_MapLightsStarsAndPointsAtTheBear()
    {
        Start("b004004l001001s1");
        ToMap();
        for (int i = 1; i <= 25; i++)
        {
            // With b004004, stars 1 to 4 are lit at full alpha and stars 5 to 25 stay dim at 0.5.
            Assert.Equal(i <= 4 ? 1 : 0.5f, Alpha(Find(Scene.StarPrefix + i)));
        }
        GameObject bear = Find("MapBBear"), star = Find(Scene.StarPrefix + 4);
        // The map bear stands on the star of its current level, 4.
        Assert.Equal(0, Vector2.Distance(bear.transform.position, star.transform.position), 3);
        // Star 5 stands straight above star 4.
        Assert.Equal(90, bear.transform.rotation.eulerAngles.z, 1);
        float sway = star.transform.localRotation.eulerAngles.z;
        Run("wait 0.5");
        // A star's local z rotation changes within half a second.
        Assert.NotEqual(sway, star.transform.localRotation.eulerAngles.z);

        Assert.True(WaitFor(() => Find("Hand") != null, 3));
        // The hand appears within three seconds, 0.15 below the bear.
        Assert.Equal(bear.transform.position.y - 0.15f, Find("Hand").transform.position.y, 3);
        Assert.Null(Find("Arrow"));
        // Dragging 500 pixels to the left takes the bear out of the camera's view, and then the
        // Arrow appears within six seconds, flipped and at x -1.8.
        Run("drag 600 640 100 640");
        Assert.False(bear.GetComponent<Renderer>().isVisible);
        Assert.True(WaitFor(() => Find("Arrow") != null, 6));
        Assert.True(Find("Arrow").GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(-1.8f, Find("Arrow").transform.position.x, 3);
    }

    [Fact]
    public void Job06_DraggingScrollsTheMapWithinItsLimits()
    {
        Start();
        ToMap();
        Transform map = State.bgPicture;
        Run("drag 400 640 352 640");
        // A 48-pixel drag to the left moves the map by -0.1.
        Assert.Equal(-0.1f, map.localPosition.x, 3);
        Run("drag 700 640 20 640");
        // The long drags end at the limits: between 0.1 and 0.15 past CameraSwipe.pointRight after
        // the leftward drag, and between -0.15 and -0.1 after the rightward one.
        Assert.InRange(map.localPosition.x, CameraSwipe.pointRight + 0.1f, CameraSwipe.pointRight + 0.15f);
        Run("drag 20 640 700 640");
        Assert.InRange(map.localPosition.x, -0.15f, -0.1f);
    }

    [Fact]
    public void Job07_MapSceneryPlaysItsTapAndDucksTheMusic()
    {
        Start();
        ToMap();
        Said();
        AudioSource music = Find("au_music1").GetComponent<AudioSource>();
        // Each tuple gives an object name, the sound it plays and the animation it shows; the map
        // crab shows cut and plays CrabMenu.
        foreach ((string name, string sound, string animation) in new[] { ("Monument", "Monument", "tap"), ("Ship", "Ship", "tap"), ("TurtlePalms", "TurtlePalms", "tap"), ("WindPalms", "WindPalms", "tap"), ("Volcano", "Volcano", "tap"), ("MapCrab", "CrabMenu", "cut") })
        {
            Run("tap " + name, "wait 1");
            Assert.Equal(animation, Animation(Find(name)));
            Assert.Contains("sound: au_sound " + sound, Said());
            // One second after a tap the music is ducked to between 0.5 and 0.9, and 3.5 seconds
            // later it is back at 1, so the next item starts from full volume.
            Assert.InRange(music.volume, 0.5f, 0.9f);
            Run("wait 3.5");
            Assert.Equal(1, music.volume, 1);
        }
    }

    [Fact]
    public void Job08_ReturnButtonGoesBackToTheMainMenu()
    {
        Start();
        ToMap();
        Said();
        Run("tap Return", "wait 1");
        // Return plays the shared button sound, switches the menu object on and hides the map.
        Assert.Contains("sound: au_sound button", Said());
        Assert.Equal(GameState.UIStates.MainMenu, GameState.uiState);
        Assert.True(State.mainMenuObj.activeSelf);
        Assert.False(State.selectLevelObj.activeSelf);
    }

    [Fact]
    public void Job09_BearOrLitStarOpensALevelAndADimStarDoesNot()
    {
        Start();
        ToMap();
        // Tapping the bear opens its current level, 1, which asks for 7 fish in 70 seconds.
        Run("tap MapBBear", "wait 2");
        Assert.Equal(GameState.UIStates.Game, GameState.uiState);
        Assert.Equal(1, GameState.currentLevel);
        Assert.True(State.gameBBear.activeSelf);
        Assert.False(State.gameLBear.activeSelf);
        Assert.NotNull(Find("FishesPool"));
        Assert.NotNull(Find("Hook"));
        Assert.Equal((7, 70f), (GameState.fishesMax, GameState.maxGameTime));

        // With highest level 21, star 20 is lit, and level 20 asks for 13 fish in 110 seconds.
        Start("b005021l001001s1");
        ToMap();
        Run("tap " + Scene.StarPrefix + 20, "wait 2");
        Assert.Equal(GameState.UIStates.Game, GameState.uiState);
        Assert.Equal((20, 13, 110f), (GameState.currentLevel, GameState.fishesMax, GameState.maxGameTime));

        // With highest level 5, star 7 is dim, so tapping it leaves the map open.
        Start("b005005l001001s1");
        ToMap();
        Run("tap " + Scene.StarPrefix + 7, "wait 2");
        Assert.Equal(GameState.UIStates.SelectLevel, GameState.uiState);
    }
}

public class LevelJobTests
{
    /// <summary>
    /// Looked up by name on every use rather than stored.
    /// </summary>
    private static GameObject bear => Find("GameBBear");

    /// <summary>
    /// True once a catch or cut has fully ended: rod and bear both Waiting, the bear idle and a
    /// hook on the line; tests wait for it before the next step.
    /// </summary>
    private static bool backToFishing() => FRod.rodState == FRod.FRodStates.Waiting && Bear.bearState == Bear.bearStates.Waiting && Animation(bear) == "idle" && FRod.isHook;

    [Fact]
    public void Job10_TappingTheWaterCastsTheHook()
    {
        Start();
        ToLevel();
        float boatStart = bear.transform.position.x;
        // Taps at y 2.8 and -3.7 leave the bear idle and Waiting, while the tap at y -0.5 below
        // casts.
        Run("tap " + At(0, 2.8f), "wait 0.1", "tap " + At(0, -3.7f), "wait 0.1");
        Assert.Equal(Bear.bearStates.Waiting, Bear.bearState);
        Assert.Equal("idle", Animation(bear));

        Run("tap " + At(0.5f, -0.5f), "wait 0.1");
        Assert.Equal("toFish", Animation(bear));
        Run("wait 1.5");
        // 1.5 seconds into the cast the hook is going down and the rope is stretched.
        Assert.Equal(FRod.FRodStates.HookDown, FRod.rodState);
        Assert.True(State.gameRope.transform.localScale.y > 0);
        // A second tap during the cast ends toFish and sends the hook up; once back, the rope is
        // shortened to zero and the rod angle is 0.
        Run("tap " + At(-1, -1), "wait 0.1");
        Assert.NotEqual("toFish", Animation(bear));
        Assert.True(WaitFor(() => FRod.rodState == FRod.FRodStates.HookUp, 3));
        Assert.True(WaitFor(backToFishing, 5));
        Assert.True(State.gameRope.transform.localScale.y <= 0);
        Assert.Equal(0, FRod.angle);

        // The boat drifts by itself, and after 20 more seconds it is within x -1.4 to 1.4.
        Assert.NotEqual(boatStart, bear.transform.position.x);
        Run("wait 20");
        Assert.InRange(bear.transform.position.x, -1.4f, 1.4f);
    }

    [Fact]
    public void Job11_AHookedFishIsPulledUpAndCounted()
    {
        Start();
        ToLevel();
        // Level 1 starts with four fish out.
        Assert.Equal(4, GameState.activeFishes);
        Said();
        GameObject fish = FirstFish();
        Assert.True(Hook(fish, () => FRod.hasFish));
        Run("wait 0.1");
        Assert.Equal("pull_1", Animation(bear));
        // While pulled, the fish's y follows the hook's to one decimal.
        Assert.Equal(FRod.hookPosition.y, fish.transform.position.y, 1);
        Assert.True(WaitFor(() => Animation(bear) == "catch", 5));
        Assert.True(WaitFor(() => GameState.fishesCurrent == 1, 2));
        // The star lands on the counter after the fish is counted.
        Run("wait 0.6");
        string said = Said();
        Assert.Contains("sound: au_sound FishStar", said);
        Assert.Contains("sound: au_sound Bucket", said);
        // One fish of seven fills the progress line to 66.5 / 7, 9.5, so seven fish fill it to
        // 66.5.
        Assert.Equal(66.5f / 7, State.uiProgressLine.transform.localScale.x, 3);
        Assert.True(WaitFor(backToFishing, 5));
    }

    [Fact]
    public void Job11_TheOtherFishComeInTurnFromTheRightAndLeft()
    {
        Start();
        ToLevel();
        Assert.Null(Find("Fish4"));
        Assert.True(WaitFor(() => Find("Fish4") != null, 4));
        // Fish4 comes in from beyond x 2.5 and is inside it a second later; Fish5 comes from
        // beyond -2.5.
        Assert.True(Find("Fish4").transform.position.x > 2.5f);
        Run("wait 1");
        Assert.True(Find("Fish4").transform.position.x < 2.5f);
        Assert.True(WaitFor(() => Find("Fish5") != null, 4));
        Assert.True(Find("Fish5").transform.position.x < -2.5f);
    }

    [Fact]
    public void Job12_JunkAndStingersArePulledUpWithTheirOwnAnimation()
    {
        Start();
        ToLevel();
        Said();
        GameObject shoe = Find("Shoe(Clone)");
        Assert.True(Hook(shoe, () => FRod.hasFish));
        Assert.True(WaitFor(() => Animation(bear) == "shoe", 6));
        Run("wait 0.1");
        // The shoe shows its own shoe animation, plays Can and is hidden after the pull.
        Assert.Contains("sound: au_sound Can", Said());
        Assert.False(shoe.activeSelf);
        Assert.True(WaitFor(backToFishing, 4));

        GameObject jellyfish = Find("Jellyfish(Clone)");
        Assert.True(Hook(jellyfish, () => FRod.hasFish));
        Assert.True(WaitFor(() => Animation(bear) == "jellyfish", 6));
        Run("wait 0.1");
        Assert.Contains("sound: au_sound JellyfishBBear", Said());
        Assert.False(jellyfish.activeSelf);
        // Neither the shoe nor the jellyfish added to the fish count.
        Assert.Equal(0, GameState.fishesCurrent);
    }

    [Fact]
    public void Job13_AHookedSharkDragsTheBoatThenLetsGo()
    {
        Start();
        ToLevel();
        Said();
        GameObject shark = Find("Shark(Clone)");
        Assert.True(Hook(shark, () => FRod.hasFish));
        Assert.True(WaitFor(() => Animation(bear) == "whale", 6));
        Assert.Contains("sound: au_sound SharkBBear", Said());
        // A hooked shark sets the bear swimming and the rod following it.
        Assert.Equal(Bear.bearStates.Swim, Bear.bearState);
        Assert.Equal(FRod.FRodStates.FollowWhale, FRod.rodState);
        // bearDirection is left when the shark is turned 180 degrees about y and right otherwise.
        Assert.Equal(shark.transform.rotation.eulerAngles.y == 180 ? Vector3.left : Vector3.right, Bear.bearDirection);
        Assert.True(Find("Turtle(Clone)").activeSelf && Find("Whale(Clone)").activeSelf);
        Run("wait 0.5");
        // Half a second on, the hook is within 0.2 of the shark, so it rides along with it.
        Assert.True(Vector2.Distance(State.gameHook.transform.position, shark.transform.position) < 0.2f);
        // Dragged past its border, the boat stops there and only drifts back.
        float border = WorldBorders.borders.x * bear.GetComponent<Bear>().maxHorBorder;
        // The border is the world's x border times the bear's maxHorBorder; the boat is put 0.05
        // beyond it on the side it is dragged to.
        bear.transform.position = new Vector3((border + 0.05f) * Bear.bearDirection.x, bear.transform.position.y, 0);
        Run("wait 0.5");
        Assert.Equal(Bear.bearStates.Swim, Bear.bearState);
        // Half a second later the boat is inside the border to within 0.01 and still swimming.
        Assert.InRange(bear.transform.position.x, -border - 0.01f, border + 0.01f);
        Assert.True(WaitFor(() => Animation(bear) == "shark", 10));
        Assert.True(WaitFor(backToFishing, 5));
        // The shark hold ends with the shark animation and no fish on the rod.
        Assert.False(FRod.hasFish);
    }

    [Fact]
    public void Job14_AStingrayShocksTheBearAndTheDiverKnocksTheHookAway()
    {
        Start();
        ToLevel();
        Said();
        Assert.True(Hook(Find("Skat(Clone)"), () => FRod.hasFish));
        Run("wait 0.1");
        // The stingray shows skat at once and plays Skat; afterwards the rope is shortened to
        // zero.
        Assert.Equal("skat", Animation(bear));
        Assert.Contains("sound: au_sound Skat", Said());
        Assert.True(WaitFor(backToFishing, 5));
        Assert.True(State.gameRope.transform.localScale.y <= 0);

        GameObject diver = Find("Diver(Clone)");
        // Turning the diver 180 degrees about y sets its facing, so the later check can expect it
        // to move toward lower x.
        diver.transform.rotation = Quaternion.Euler(0, 180, 0);
        Assert.True(Hook(diver, () => Animation(diver) == "cut"));
        Assert.Contains("sound: au_sound Diver", Said());
        // The diver's cut plays Diver and sends the hook up; back at swim, it moves toward lower x
        // within one second.
        Assert.Equal(FRod.FRodStates.HookUp, FRod.rodState);
        Assert.True(WaitFor(() => Animation(diver) == "swim", 3));
        Vector3 at = diver.transform.position;
        Run("wait 1");
        Assert.True(diver.transform.position.x < at.x);
        Assert.True(WaitFor(backToFishing, 5));
    }

    [Fact]
    public void Job15_TheCrabAndTheRopeObstacleCutTheLine()
    {
        Start();
        ToLevel();
        Said();
        Assert.True(Hook(Find("Crab"), () => !FRod.isHook));
        Assert.Contains("sound: au_sound CrabGame", Said());
        Run("wait 0.1");
        // The crab cuts the line, and a tenth of a second later the hook is at alpha 0.
        Assert.Equal(0, Alpha(State.gameHook));
        Assert.True(WaitFor(() => Animation(bear) == "crab", 6));
        Run("tap " + At(0, -1), "wait 0.1");
        // A tap while the bear plays crab leaves the animation as it is.
        Assert.Equal("crab", Animation(bear));
        Assert.True(WaitFor(backToFishing, 3));
        // Back to fishing, the hook is shown again at full alpha.
        Assert.Equal(1, Alpha(State.gameHook));

        Assert.True(Hook(Find("RopeObstacle"), () => !FRod.isHook));
        // The rope obstacle shows cut and, like the crab, leads to the crab animation before
        // fishing resumes.
        Assert.Equal("cut", Animation(Find("RopeObstacle")));
        Assert.True(WaitFor(() => Animation(bear) == "crab", 8));
        Assert.True(WaitFor(backToFishing, 3));
    }

    [Fact]
    public void Job16_TappingTheSeaFloorPlaysItsTap()
    {
        Start();
        ToLevel();
        Said();
        Run("tap SeaStar", "wait 0.2");
        Assert.Equal("tap", Animation(Find("SeaStar")));
        Run("tap SeaShell", "wait 0.2");
        Assert.Equal("tap", Animation(Find("SeaShell")));
        // Each tap plays StarAndShell once, so the two taps give exactly two matches.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Said(), "sound: au_sound StarAndShell").Count);
        Assert.Equal("idle", Animation(bear));
        Run("wait 2.5");
        // The bear stays idle, and the sea star is back to idle 2.9 seconds after its tap.
        Assert.Equal("idle", Animation(Find("SeaStar")));
    }

    [Fact]
    public void Job17_PauseStopsTimeUntilPlayOrMenu()
    {
        Start();
        ToLevel();
        Said();
        Run("tap Pause", "wait 0.3");
        Assert.Equal(GameState.UIStates.Pause, GameState.uiState);
        Assert.Equal(0, Time.timeScale);
        Assert.True(State.uiPauseMenu.activeSelf);
        Assert.Contains("sound: au_sound button", Said());
        float time = GameState.gameTime;
        Run("wait 2");
        // Pause sets timeScale to 0, so gameTime is unchanged after two seconds of waiting.
        Assert.Equal(time, GameState.gameTime);
        Run("tap Play", "wait 0.3");
        Assert.Equal(GameState.UIStates.Game, GameState.uiState);
        Assert.Equal(1, Time.timeScale);
        Assert.False(State.uiPauseMenu.activeSelf);
        Run("wait 1");
        // After Play, one second of waiting adds more than 0.9 to gameTime.
        Assert.True(GameState.gameTime > time + 0.9f);

        Run("tap Pause", "wait 0.3", "tap PauseMenuButton", "wait 1.5");
        Assert.Equal(GameState.UIStates.SelectLevel, GameState.uiState);
        // Leaving from the pause menu goes to the map with timeScale back at 1.
        Assert.Equal(1, Time.timeScale);
    }
}

public class LevelEndJobTests
{
    private static GameObject bear => Find("GameBBear");

    [Fact]
    public void Job18_CatchingTheLastFishWinsAndSavesTheLevel()
    {
        Start();
        ToLevel();
        // One short of fishesMax, so the next fish caught is the last.
        GameState.fishesCurrent = GameState.fishesMax - 1;
        Said();
        GameObject fish = FirstFish();
        Assert.True(Hook(fish, () => FRod.hasFish));
        Assert.True(WaitFor(() => Animation(bear) == "happy", 8));
        Assert.Equal(GameState.UIStates.Win, GameState.uiState);
        Assert.Contains("sound: au_sound SelectBBear", Said());
        Assert.True(WaitFor(() => State.uiLevelEnd.activeSelf, 3));
        Run("wait 0.1");
        Assert.Contains("sound: au_sound Win", Said());
        // 0.1 seconds after it shows, the end panel is still under half its scale.
        Assert.True(State.uiLevelEnd.transform.localScale.x < 0.5f);
        Assert.True(State.uiNextLevel.activeSelf && Find("RewardStar") != null);
        Assert.False(State.uiReplay.activeSelf);
        // Winning level 1 moves both numbers to 2, and the save says b002002.
        Assert.Equal((2, 2), (GameState.currentLevel, GameState.maxLevel));
        Assert.Equal("b002002l001001s1", PlayerPrefs.GetString("gameData"));

        Run("wait 1", "tap NextLevel", "wait 1.5");
        Assert.Equal(GameState.UIStates.SelectLevel, GameState.uiState);
        // On the map, return is blocked while the bear walks to star 2, and level 2 then starts by
        // itself.
        Assert.True(WaitFor(() => SelectLevelBear.isBlockedReturn, 1));
        Run("wait 1.1");
        Assert.Equal(0, Vector2.Distance(Find("MapBBear").transform.position, Find(Scene.StarPrefix + 2).transform.position), 3);
        Assert.True(WaitFor(() => GameState.uiState == GameState.UIStates.Game, 2));
        Assert.Equal(2, GameState.currentLevel);

        WinLevel();
        Run("wait 1", "tap EndMenuButton", "wait 1.5");
        Assert.Equal(GameState.UIStates.SelectLevel, GameState.uiState);
        // Leaving to the menu after winning level 2 leaves the bear on star 3.
        Assert.Equal(0, Vector2.Distance(Find("MapBBear").transform.position, Find(Scene.StarPrefix + 3).transform.position), 3);

        Start("b025025l001001s1");
        ToLevel();
        WinLevel();
        // At level 25 there is no next level: Replay shows instead, and replaying keeps level 25
        // and the save unchanged.
        Assert.True(State.uiReplay.activeSelf);
        Assert.False(State.uiNextLevel.activeSelf);
        Run("wait 1", "tap Replay", "wait 1.5");
        Assert.Equal(GameState.UIStates.Game, GameState.uiState);
        Assert.Equal(25, GameState.currentLevel);
        Assert.Equal("b025025l001001s1", PlayerPrefs.GetString("gameData"));
    }

    [Fact]
    public void Job19_RunningOutOfTimeLosesTheLevel()
    {
        Start();
        ToLevel();
        Run("wait 60");
        // Level 1 gives 70 seconds: at 60 the game is still on, and 10.2 seconds later it is lost.
        Assert.Equal(GameState.UIStates.Game, GameState.uiState);
        Said();
        Run("wait 10.2");
        Assert.Equal(GameState.UIStates.Lose, GameState.uiState);
        Assert.Contains("sound: au_sound Lose", Said());
        Assert.True(State.uiLevelEnd.activeSelf && State.uiReplay.activeSelf);
        Assert.False(State.uiNextLevel.activeSelf);
        Assert.Equal("lose", Animation(State.uiBBear));
        // The time fill is empty at the loss.
        Assert.Equal(0, Find("UITimeFill").transform.localScale.x, 3);
        Run("wait 1", "tap " + At(0, -1), "wait 0.1");
        // A tap on the water after losing leaves the bear idle.
        Assert.Equal("idle", Animation(bear));

        Run("tap Replay", "wait 1.5");
        Assert.Equal(GameState.UIStates.Game, GameState.uiState);
        // Replay restarts the clock, so gameTime is under 1.5 seconds after it.
        Assert.InRange(GameState.gameTime, 0, 1.5f);
        Assert.Equal(1, GameState.currentLevel);
        Run("wait 70", "wait 1", "tap EndMenuButton", "wait 1.5");
        Assert.Equal(GameState.UIStates.SelectLevel, GameState.uiState);
        // Losing again and leaving to the map keeps the default save.
        Assert.Equal("b001001l001001s1", PlayerPrefs.GetString("gameData"));
    }

    [Fact]
    public void Job20_ProgressOutlivesTheRun()
    {
        Start("b001001l003003s1");
        ToLevel();
        WinLevel();
        // "kept" starts again from the save the previous run wrote, here b002002 from the win next
        // to the l003003 it was given.
        Start("kept");
        ToMap();
        Assert.Equal((2, 2), (GameState.currentLevel, GameState.maxLevel));
        Assert.Equal(1, Alpha(Find(Scene.StarPrefix + 2)));
        Assert.Equal(0.5f, Alpha(Find(Scene.StarPrefix + 3)));
        Assert.Equal("b002002l003003s1", PlayerPrefs.GetString("gameData"));
        Run("tap Return", "wait 1");
        ToMap("LBear");
        // The L bear's own numbers, 3 and 3, are untouched by the B bear's win.
        Assert.Equal((3, 3), (GameState.currentLevel, GameState.maxLevel));
    }
}
