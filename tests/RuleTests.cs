/*
 * Drives the game through helpers that start a session, advance time and check objects, then tests
 * three rules: how long the reward screen stays for a wave, which perks each craft type and level
 * grant, and that pausing freezes both the wave delay and the reward timer.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using static UnityEngine.Host;

// The rules and branches that the game rests on.
public class RuleTests
{
    [Theory]
    [InlineData(6, 9f)] // span 55: the linear branch
    [InlineData(7, 1f)] // span 0: the square-root branch
    public void RewardTime_FollowsTheLayoutsSpan(int wave, float seconds)
    {
        Start();
        RewardSpace.Instance.Enter(wave);
        // rewardTime must match to three decimals, and the screen must still be up 0.2 s before it
        // ends and gone after it.
        Wait(0.6);
        Assert.Equal(seconds, RewardSpace.Instance.rewardTime, 3);
        Wait(seconds - 0.2);
        Assert.True(Active("RewardBackground"));
        Wait(0.2);
        Assert.False(Active("RewardBackground"));
    }

    [Fact]
    public void Perks_ComeByCraftTypeFromLevelTwoAndTen()
    {
        Start();
        string[][] perks = { new[] { "changeCoinProp", "addScore" }, new[] { "attackAuto", "addCoin" }, new[] { "recoverHP", "addForverHP" },
            new[] { "freeReborn", "addDamage" }, new[] { "rageEnter", "addRageTime" } };
        PlayerSelfSkill skill = PlayerSelfSkill.Instance;
        for (int type = 0; type <= 6; type++)
            foreach (int level in new[] { 1, 2, 9, 10 })
            {
                (GameData.Instance.selectedModelType, GameData.Instance.selectedModelLevel) = (type, level);
                skill.Init();
                // Types 1 to 5 pick a row of perks: level 2 to 9 grants the first, level 10 both,
                // level 1 none. For example, type 3 at level 9 expects only recoverHP.
                var expected = type is >= 1 and <= 5 ? perks[type - 1].Take(level >= 10 ? 2 : level >= 2 ? 1 : 0) : new string[0];
                // Any public bool field left true counts as granted.
                var granted = typeof(PlayerSelfSkill).GetFields().Where(f => f.FieldType == typeof(bool) && (bool)f.GetValue(skill)).Select(f => f.Name);
                Assert.Equal(expected, granted);
            }
    }

    [Fact]
    public void Pause_StopsTheWaveDelayAndTheRewardTimer()
    {
        Start(setup: TestIDList("1", "2"));
        KillWave();
        Wait(1.1); // wave 2 waits its delay of 1 s
        GameData.Instance.IsPause = true;
        Wait(2);
        Assert.Empty(Waves.curWaveEnemy);
        GameData.Instance.IsPause = false;
        Wait(1);
        Assert.Equal(3, Waves.curWaveEnemy.Count);

        RewardSpace.Instance.Enter(7);
        Wait(0.6);
        GameData.Instance.IsPause = true;
        Wait(2);
        Assert.True(Active("RewardBackground"));
        GameData.Instance.IsPause = false;
        Wait(1);
        Assert.False(Active("RewardBackground"));
    }
}
