/*
 * Checks the game's rules by driving it through Play: each test resets the scripts' static state,
 * starts from a given save string or none, taps its way through the menus into a level, then reads
 * static game state, object positions, animations or the saved gameData string. The tests share
 * that static state, so they depend on Play.Start resetting it and on parallel runs being turned
 * off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests
{
    [Fact]
    public void SaveKeepsTheOtherBearsDigitsAndPadsToThreeDigits()
    {
        // LBear's digits start at 009009; winning that level moves both to 010, while BBear's
        // 005007 stays as saved.
        Start("b005007l009009s1");
        ToLevel("LBear");
        WinLevel();
        Assert.Equal("b005007l010010s1", PlayerPrefs.GetString("gameData"));

        // Replaying an earlier level moves the current level on, but never lowers the highest.
        Start("b003009l001001s1");
        ToMap();
        Run("tap " + Scene.StarPrefix + 3, "wait 2");
        WinLevel();
        Assert.Equal("b004009l001001s1", PlayerPrefs.GetString("gameData"));
    }

    [Fact]
    public void LevelParametersFollowTheLevel()
    {
        Start();
        ToLevel();
        // Time is 70 seconds up to level 19 and 110 from level 20, while the fish count rises with
        // the level, for example 7 at level 2 and 15 at level 25.
        foreach ((int level, int fishes, float time) in new[] { (2, 7, 70f), (3, 8, 70f), (19, 13, 70f), (20, 13, 110f), (25, 15, 110f) })
        {
            GameState.currentLevel = level;
            // loadLevel is called again on the open level, so gameTime must come back to zero on
            // every pass.
            State.loadLevel();
            Assert.Equal((fishes, time, 0f), (GameState.fishesMax, GameState.maxGameTime, GameState.gameTime));
        }
    }

    [Fact]
    public void BordersComeFromTheScreenAndCamera()
    {
        Start();
        Assert.Equal(new Vector2(2.25f, 4), WorldBorders.borders);
        Assert.Equal(-0.84f, CameraSwipe.pointRight, 3);
        Assert.Equal(-2.25f, State.backSelectLevel.transform.position.x, 3);
    }

    [Fact]
    public void LevelFishAndCreaturesStartInTheFishBand()
    {
        Start("b021021l001001s1");
        ToLevel();
        // The fish waiting on both sides are counted together, and level 21 expects 60 of them.
        List<GameObject> fish = SpawnFishes.rightQueue.Concat(SpawnFishes.leftQueue).ToList();
        Assert.Equal(60, fish.Count);
        // Level 21 draws from the last seven kinds of fish.
        Assert.All(fish, f => Assert.InRange((int)f.GetComponent<Fish>().fishType, 14, 20));

        List<Vector3> spots = new List<Vector3>();
        foreach (string name in new[] { "Shoe", "Shark", "Skat", "Jellyfish", "Whale", "Skat2", "Octopus", "Diver", "Turtle", "Can1", "Can2" })
        {
            spots.Add(Find(name + "(Clone)").transform.position);
        }
        // Distinct positions show that no two creatures share a spot.
        Assert.Equal(spots.Count, spots.Distinct().Count());
        Assert.Empty(SpawnSecondary.Positions);
    }

    [Fact]
    public void TheHookCatchesWhereItIsDrawnWhereverTheBoatDrifts()
    {
        Start();
        ToLevel();
        GameObject bear = Find("GameBBear");
        // Moving the bear sideways checks that the catch follows the drawn hook rather than the
        // bear's starting place.
        bear.transform.position = new Vector3(1.3f, bear.transform.position.y, 0);
        GameObject fish = FirstFish();
        Assert.True(Hook(fish, () => FRod.hasFish));
        Assert.Equal((int)fish.GetComponent<Fish>().fishType, FRod.fishType);
        Assert.Equal(FRod.hookPosition.x, fish.transform.position.x, 0);
    }

    [Fact]
    public void ASecondGameStateRemovesItself()
    {
        Start();
        GameState first = State;
        GameObject second = new GameObject("SecondController");
        second.AddComponent<GameState>();
        Run("wait 0.1");
        // Unity's overloaded == reports a destroyed object as null, so this compares with ==
        // instead of using Assert.Null.
        Assert.True(second == null);
        Assert.Same(first, State);
    }

    [Fact]
    public void TapsBesideTheButtonsDoNothing()
    {
        Start();
        Said();
        // Each tap lands just beside a top or bottom button, so the volume, the printed output and
        // the menu state must all stay as they were.
        Run("tap " + At(1.75f, 2.9f), "tap " + At(-1.4f, -2.8f), "tap " + At(0, -2.8f), "tap " + At(1.4f, -2.8f), "wait 0.5");
        Assert.Equal(1, AudioListener.volume);
        Assert.DoesNotContain("platform:", Said());
        Assert.Equal(GameState.UIStates.MainMenu, GameState.uiState);

        ToMap();
        Run("tap " + At(-1.75f, 2.9f), "wait 1");
        Assert.Equal(GameState.UIStates.SelectLevel, GameState.uiState);

        Run("tap MapBBear", "wait 2");
        Run("tap " + At(1.75f, 2.9f), "wait 0.5");
        Assert.Equal(GameState.UIStates.Game, GameState.uiState);
        Assert.Equal(1, Time.timeScale);

        WinLevel();
        Run("wait 1", "tap " + At(0, -1.2f), "wait 1.5");
        Assert.Equal(GameState.UIStates.Win, GameState.uiState);
        Assert.True(State.uiLevelEnd.activeSelf);
    }

    [Fact]
    public void TheWaterBandBoundsACast()
    {
        Start();
        ToLevel();
        // A tap at y 1.55 or -3.55 falls just outside the water band and leaves the bear idle,
        // while a tap at 1.45 starts the cast.
        Run("tap " + At(0, 1.55f), "wait 0.1", "tap " + At(0, -3.55f), "wait 0.1");
        Assert.Equal("idle", Animation(Find("GameBBear")));
        Run("tap " + At(0, 1.45f), "wait 0.1");
        Assert.Equal("toFish", Animation(Find("GameBBear")));
    }
}
