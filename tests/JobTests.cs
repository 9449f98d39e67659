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
        Assert.Contains("gameData=b001001l001001s1", File.ReadAllText(PlayerPrefs.FileName));
        Assert.Contains("sound: au_music1 MainMenu", Said());
        Assert.True(State.mainMenuObj.activeSelf && State.uiMainMenu.activeSelf && State.backMainMenu.activeSelf);

        GameObject fish = Find("Fish0"), creature = Find("MenuTurtle(Clone)"), strip = Find("MenuStrip");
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
        Assert.Equal(-2.25f * side, fish.transform.position.x, 1);

        // The rope and hook follow the angler.
        Find("BBear").transform.position = new Vector3(-1, 1.5f, 0);
        Run("wait 0.05");
        Assert.Equal(-1, Find("MenuRope").transform.position.x, 3);
        Assert.Equal(Find("MenuRopeEnd").transform.position.y, Find("MenuHook").transform.position.y, 3);
        Assert.Equal(-2.25f, Find("MenuEdgeLeft").transform.position.x, 3);
        Assert.Equal(2.25f, Find("MenuEdgeRight").transform.position.x, 3);
    }
}
