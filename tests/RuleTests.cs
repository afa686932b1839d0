/*
 * xUnit tests that check big-number formatting with unit suffixes and MVP selection among players
 * by kill count, where a tie goes to the player added first.
 */
using System.Numerics;
using Common;
using Xunit;

public class RuleTests
{
    [Fact]
    public void BigNumbersGetUnits()
    {
        Assert.Equal("999", BigNumUtils.ToString(999, 2));
        // Two decimals are requested, so 12345 shows as 12.34 and the third decimal is dropped.
        Assert.Equal("12.34K", BigNumUtils.ToString(12345, 2));
        Assert.Equal("1.5ab", BigNumUtils.ToString(BigInteger.Parse("1500000000000000000"), 2));
    }

    [Fact]
    public void MvpIsTheFirstPlayerWithTheMostKills()
    {
        var entities = new EntityComponent();
        var a = Program.Player(1, 0, 0, 0);
        var b = Program.Player(2, 1, 0, 0);
        entities.players.AddRange(new[] { a, b });
        // While every player has zero kills, no one is MVP.
        Assert.False(entities.IsMVP(a));
        Assert.False(entities.IsNotMVP(null));
        a.GetComponent<CurrentAttributeComponent>().killCount = 2;
        b.GetComponent<CurrentAttributeComponent>().killCount = 2;
        // Both players have 2 kills, so the earlier entry in players is MVP and the later one is
        // not.
        Assert.True(entities.IsMVP(a));
        Assert.True(entities.IsNotMVP(b));
    }
}
