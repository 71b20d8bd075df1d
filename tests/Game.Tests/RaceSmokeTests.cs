using UnityEngine;
using Xunit;

public class RaceSmokeTests
{
    [Fact]
    public void A_race_of_level_1_ends_with_stars_coins_and_saved_progress()
    {
        var data = TestGame.Fresh();
        var record = LevelData.Instance.GetLevels()["1"];
        TestGame.StartRace(record);
        HostHooks.Touch(new Vector2(Screen.width, 0));
        GameScene.Ride(10f);

        Assert.True(GameManager.PlayerState.finished);
        Assert.Equal(3, record.LevelCollected.BestStars);
        Assert.Equal(10, DataManager.Coins);

        TestGame.Restart(data);
        Assert.Equal(3, LevelData.Instance.GetLevels()["1"].LevelCollected.BestStars);
        Assert.Equal(3, DataManager.Stars);
        Assert.Empty(HostHooks.Errors);
    }
}
