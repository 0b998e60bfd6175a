/*
 * Plays the example game through the stub engine, one test for each behaviour. Each test reaches a
 * state with Play's helpers, moves time with Engine.Wait and Engine.Frame, then checks the active
 * scene, the tagged objects and the console text caught in said. Wait counts in 0.02-second
 * frames, so its arguments are picked to fall just before or just after a delay in the game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, from the launch to the music.</summary>
public class JobTests : Play
{
    [Fact]
    public void LaunchGameKeepsAPersistentManagerAtLevelZero()
    {
        Launch();
        Assert.Equal("Screen", Engine.ActiveScene);
        Assert.Equal(0, Levels.current_level);
    }

    [Fact]
    public void LevelCardShowsTheLevelThenLoadsMain()
    {
        Launch();
        Levels.NextLevel();
        // 0.9 s is 45 frames, still on the card; 0.2 s more makes 1.1 s, the same time Board
        // waits, and by then Main is loaded.
        Engine.Wait(0.9);
        Assert.Equal("2nd level", Engine.Objects.Single(o => o.name == "level card").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Screen", Engine.ActiveScene);
        Engine.Wait(0.2);
        Assert.Equal("Main", Engine.ActiveScene);
    }

    [Fact]
    public void BoardHasCastleLandExitAndUndiscoveredCells()
    {
        Board();
        var castle = Tagged("Castle").Single();
        var land = Tagged("Land");
        var tiles = land.Concat(Tagged("UndiscoveredLand")).Append(castle).Append(TheExit).ToArray();
        // 8 columns by 6 rows give 48 cells; 48 tiles at 48 distinct cells means each cell holds
        // exactly one of these tiles.
        Assert.Equal(48, tiles.Select(t => (t.transform.position.x, t.transform.position.y)).Distinct().Count());
        Assert.Equal(48, tiles.Length);
        Assert.All(land, l => Assert.Equal(1, Distance(l, castle)));
        // With the lines around it: the castle's Land and undiscovered neighbours are all Land,
        // and every Land tile is one of them.
        Assert.Equal(Around(castle, "Land").Length + Around(castle, "UndiscoveredLand").Length, land.Length);
        Assert.Empty(Around(castle, "UndiscoveredLand"));
        Assert.True(Manager.isNearDiscovered(castle));
    }

    [Fact]
    public void ConqueringLandRevealsItsNeighboursWithMonsters()
    {
        // Monster probability 1, so the conquest puts a monster on each revealed cell.
        Chances(1, -1, -1);
        Board();
        var tile = Frontier();
        var hidden = Around(tile, "UndiscoveredLand");
        // A monster already on a hidden cell keeps it: no second one spawns over it.
        Manager.newMonster((uint)hidden[0].transform.position.x, (uint)hidden[0].transform.position.y);
        Click(tile);
        Assert.False(Alive(tile));
        Assert.Single(Tagged("ConquishedLand"), c => Distance(c, tile) == 0);
        Assert.All(hidden, h => Assert.False(Alive(h)));
        Assert.Equal(hidden.Length, Around(tile, "Land").Count(l => hidden.Any(h => Distance(h, l) == 0)));
        Assert.Equal(hidden.Length, Monsters.Length);
        Assert.Contains("Monsters turn!!", said.ToString());
    }

    [Fact]
    public void MonstersStepTowardTheCastleAndKillWhileClicksAreLocked()
    {
        Chances(1, -1, -1);
        Board();
        Click(Frontier());
        Assert.False(Manager.clicksLocked());
        Click(Frontier());
        var castle = Tagged("Castle").Single();
        var before = Monsters.ToDictionary(m => m, m => Distance(m, castle));
        var land = Frontier();
        // Both clicks fall inside the monsters' turn that the second conquest started: the land
        // stays, no monster dies, and the lock holds until the Wait below.
        Click(land);
        Click(Monsters.First());
        Assert.True(Manager.clicksLocked());
        Assert.True(Alive(land));
        Assert.Equal(before.Count, Monsters.Length);
        Engine.Wait(1);
        Assert.False(Manager.clicksLocked());
        Assert.Contains("(sound) Monsters' turn", said.ToString());
        // Some monster stepped onto another one and killed it.
        Assert.InRange(Monsters.Length, 1, before.Count - 1);
        Assert.Equal(Monsters.Length, Monsters.Select(m => (m.transform.position.x, m.transform.position.y)).Distinct().Count());
        // Distance counts a diagonal step as one, so each surviving monster is exactly one step
        // nearer the castle.
        Assert.All(Monsters, m => Assert.Equal(before[m] - 1, Distance(m, castle)));
        // A global monster takes the one free cell, never one that a monster holds.
        var free = Enumerable.Range(0, 48).Select(c => ((uint)(c % 8), (uint)(c / 8)))
                             .Where(c => !Manager.thereis_monster(c.Item1, c.Item2)).ToList();
        // Cell c maps to (c % 8, c / 8), so 9 is (1, 1); filling every free cell but the first
        // leaves SpawnGlobalMonster only free[0].
        foreach (var (x, y) in free.Skip(1)) Manager.newMonster(x, y);
        Manager.SpawnGlobalMonster();
        Assert.True(Manager.thereis_monster(free[0].Item1, free[0].Item2));
    }

    [Fact]
    public void ClickingAMonsterKillsItAndHandsTheTurnOn()
    {
        Chances(1, -1, -1);
        Board();
        Click(Frontier());
        var monster = Monsters.First();
        Click(monster);
        Assert.Contains("(sound) Monster dies", said.ToString());
        Assert.False(Alive(monster));
        // Killing a monster hands the turn to the monsters, so clicks are locked straight after.
        Assert.True(Manager.clicksLocked());
    }

    [Fact]
    public void AMonsterAtTheCastleLosesTheGameThenRestartsLevelOne()
    {
        Chances(1, -1, -1);
        // Level 1 with monster probability 1; on this seed, three conquests let a monster reach
        // the castle during the 1.5 s wait.
        Board(1);
        Click(Frontier());
        Click(Frontier());
        Engine.Wait(1);
        Click(Frontier());
        Engine.Wait(1.5);
        Assert.Contains("(sound) You lost", said.ToString());
        // The Lost scene shows up within 0.6 s of the sound, and 2 s later the game is back on
        // Screen at level 0.
        Engine.Wait(0.6);
        Assert.Equal("Lost", Engine.ActiveScene);
        Engine.Wait(2);
        Assert.Equal("Screen", Engine.ActiveScene);
        Assert.Equal(0, Levels.current_level);
    }

    [Fact]
    public void TheExitLeadsToTheNextLevelOnceLandTouchesIt()
    {
        Chances(0, -1, -1);
        Board();
        WalkToExit();
        Assert.Equal("Screen", Engine.ActiveScene);
        Assert.Equal(1, Levels.current_level);
    }

    [Fact]
    public void MonsterProbabilityIsReadAtLevelOverLevelCount()
    {
        // Only 1/3, level 1 of 3, gives a probability of 1; 0 and 1 give 0.
        Chances(0, -1, -1);
        Scenes.persistentManager.GetComponent<PersistentManager>().monster_proba = new AnimationCurve(
            new Keyframe(0.3f, 0), new Keyframe(0.33f, 1), new Keyframe(0.34f, 1), new Keyframe(0.4f, 0));
        // Level 1 of 3 reads the curve at 1/3 ≈ 0.333, between the keys at 0.33 and 0.34 that are
        // both 1, so every revealed cell gets a monster.
        Board(1);
        var tile = Frontier();
        var hidden = Around(tile, "UndiscoveredLand").Length;
        Click(tile);
        Assert.Equal(hidden, Monsters.Length);
    }

    [Fact]
    public void BackToTheStartFromTheWinScene()
    {
        Launch();
        Levels.NextLevel();
        Engine.Frame();
        Engine.Press(KeyCode.RightArrow);
        Assert.Equal("Win", Engine.ActiveScene);
        // (3, 1) is the menu button, whose handler calls ResetStart; Start comes back with the
        // level at 0.
        Engine.Click(3, 1);
        Assert.Equal("Start", Engine.ActiveScene);
        Assert.Equal(0, Levels.current_level);
    }

    [Fact]
    public void ArrowKeysCycleThroughTheScenesBothWays()
    {
        Launch();
        var switcher = Engine.Objects.Single(o => o.name == "scene switcher");
        switcher.GetComponent<ChangementScene>().Scene_names = new[] { "Start", "Win", "Lost" };
        Engine.Press(KeyCode.LeftArrow);
        Assert.Equal("Lost", Engine.ActiveScene);
        Engine.Press(KeyCode.RightArrow);
        Assert.Equal("Start", Engine.ActiveScene);
        Engine.Frame();
        // Start's builder makes a new switcher, yet only one remains, and the check below shows
        // that the first one survived.
        Assert.Single(Engine.Objects, o => o.GetComponent<ChangementScene>() != null);
        Engine.Press(KeyCode.RightArrow);
        Assert.Equal("Win", Engine.ActiveScene);
        Assert.True(Alive(switcher));
    }

    [Fact]
    public void IntroFlickersPicksASpriteAndGrows()
    {
        Load("Start");
        Engine.Frame();
        string Sprite(string name) => Engine.Objects.Single(o => o.name == name).GetComponent<SpriteRenderer>().sprite.name;
        Assert.Equal("1st castle", Sprite("intro castle"));
        Assert.Contains(Sprite("intro asset"), new[] { "Knight", "Dragon", "Peasant" });
        // With interval 0.3, 0.2 s in is still the first sprite and 0.4 s in is the second.
        Engine.Wait(0.2);
        Assert.Equal("1st castle", Sprite("intro castle"));
        Engine.Wait(0.2);
        Assert.Equal("2nd castle", Sprite("intro castle"));
        Engine.Wait(1);
        var land = Engine.Objects.Single(o => o.name == "intro land").transform;
        Assert.Equal((4f, 2f, 1.5f), (land.position.x, land.position.y, land.localScale.x));
    }

    [Fact]
    public void ClickEffectsAnimateRemoveAndSound()
    {
        Load("Start");
        Engine.Frame();
        var asset = Engine.Objects.Single(o => o.name == "intro asset");
        var buy = Engine.Objects.Single(o => o.name == "buy button");
        Engine.Click(0, 5);
        Engine.Click(7, 0);
        Engine.Click(7, 5);
        Assert.Equal("Thanks", buy.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("(sound) Credits voice", said.ToString());
        Engine.Wait(0.5);
        Assert.False(Alive(asset));
        Assert.True(Alive(buy));
        // The buy button has no DestroyOnClick, so its removal within this second comes from
        // BuyGui.
        Engine.Wait(0.5);
        Assert.False(Alive(buy));

        Engine.Click(3, 0);
        Engine.Frame();
        var card = Engine.Objects.Single(o => o.name == "level card").transform;
        // The first click grows the card to 1.5 and lifts it by 1 within 0.2 s; the second click
        // brings it back within 0.5 s.
        Engine.Click(3, 3);
        Engine.Wait(0.2);
        Assert.Equal((1.5f, 4f), (card.localScale.x, card.position.y));
        Click(card.gameObject);
        Engine.Wait(0.5);
        Assert.Equal((1f, 3f), (card.localScale.x, card.position.y));
        // Only one Card click line is heard across both clicks.
        Assert.Single(said.ToString().Split('\n'), l => l.Contains("Card click"));
    }

    [Fact]
    public void MusicPlaysItsClipsInTurnForever()
    {
        Load("Start");
        Engine.Frame();
        // With clips of 3 s and 2 s played in turn, Theme A, Theme B and Theme A begin at 0, 3 and
        // 5 s, all within 5.5 s.
        Engine.Wait(5.5);
        var played = said.ToString().Split('\n').Where(l => l.StartsWith("(sound) Theme")).ToArray();
        Assert.Equal(new[] { "(sound) Theme A", "(sound) Theme B", "(sound) Theme A" }, played.Select(l => l.Trim()));
    }
}
