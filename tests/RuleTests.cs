/*
 * Drives a board through the Play helpers and checks edge clamping, the exit's scene change and
 * monster spawning against the turn and max curves; each test sets Chances before building the
 * Board.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void TheWindowAroundACellIsClampedAtTheBoardsEdges()
    {
        Chances(0, -1, -1);
        Board();
        var castle = Tagged("Castle").Single();
        Assert.Equal(0f, castle.transform.position.x);
        Assert.Equal(5, Tagged("Land").Length);
        var edge = Tagged("Land").First(l => l.transform.position.x == 0);
        var hidden = Around(edge, "UndiscoveredLand");
        Click(edge);
        // Both hidden neighbours found before the click must be gone, while land grows by only one
        // tile, from 5 to 6.
        Assert.Equal(2, hidden.Length);
        Assert.All(hidden, h => Assert.False(Alive(h)));
        Assert.Equal(6, Tagged("Land").Length);
        Assert.DoesNotContain("ERROR", said.ToString());
    }

    [Fact]
    public void TheExitIsRefusedUntilLandTouchesItAndWinsAfterTheLastLevel()
    {
        Chances(0, -1, -1);
        Board(2);
        Click(TheExit);
        // Land does not yet touch the exit, so the click leaves the Main scene active.
        Assert.Equal("Main", Engine.ActiveScene);
        WalkToExit();
        Assert.Equal("Win", Engine.ActiveScene);
    }

    [Theory]
    [InlineData(2, 3, true)]
    [InlineData(-1, 3, false)]
    [InlineData(0, -1, false)]
    public void GlobalMonstersComeAfterTheFirstTurnsUnlessACurveIsNegative(float firstTurn, float max, bool spawns)
    {
        Chances(0, firstTurn, max);
        Board();
        var seen = new HashSet<GameObject>();
        for (int turn = 1; turn <= 4; turn++)
        {
            Click(Frontier());
            Engine.Wait(1);
            // HashSet.Add returns true only for a monster not seen before, so this counts new
            // arrivals this turn.
            var spawned = Monsters.Count(m => seen.Add(m));
            // For example, firstTurn 2 and max 3 allow no new monsters on turns 1 and 2, then 0 to
            // 2 on turns 3 and 4.
            Assert.InRange(spawned, 0, turn > firstTurn && max > 0 ? max - 1 : 0);
        }
        Assert.Equal(spawns, seen.Count > 0);
    }
}
