using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine with the example's scenes and a fixed seed, and hears what
/// the speakers and the log say.
/// </summary>
public abstract class Play : IDisposable
{
    // With this seed the castle stands in column 0 and the exit away from its land.
    const int Seed = 1;
    protected readonly StringWriter said = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Scenes.Setup();
        UnityEngine.Random.InitState(Seed);
        Console.SetOut(said);
    }

    public void Dispose() => Console.SetOut(console);

    protected static PersistentManager Levels =>
        GameObject.FindGameObjectWithTag("PersistentManager").GetComponent<PersistentManager>();
    protected static GameManager Manager =>
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    protected static GameObject[] Tagged(string tag) => Engine.Objects.Where(o => o.CompareTag(tag)).ToArray();
    protected static GameObject[] Monsters => Engine.Objects.Where(o => o.GetComponent<Monster>() != null).ToArray();
    protected static GameObject TheExit => Engine.Objects.Single(o => o.GetComponent<Exit>() != null);
    protected static bool Alive(GameObject o) => Engine.Objects.Contains(o);

    /// <summary>Cells between two objects, diagonal steps allowed.</summary>
    protected static int Distance(GameObject a, GameObject b) =>
        (int)Math.Max(Math.Abs(a.transform.position.x - b.transform.position.x),
                      Math.Abs(a.transform.position.y - b.transform.position.y));

    protected static GameObject[] Around(GameObject tile, string tag) =>
        Tagged(tag).Where(o => Distance(o, tile) == 1).ToArray();

    protected static void Click(GameObject o) => Engine.Click(o.transform.position.x, o.transform.position.y);

    /// <summary>Every level gets the same chances.</summary>
    protected static void Chances(float monsterProba, float firstGlobalTurn, float maxGlobal)
    {
        var levels = Scenes.persistentManager.GetComponent<PersistentManager>();
        levels.monster_proba = new AnimationCurve(new Keyframe(0, monsterProba));
        levels.firstTurn_global_monsters = new AnimationCurve(new Keyframe(0, firstGlobalTurn));
        levels.max_globalMonsters_eachTurn = new AnimationCurve(new Keyframe(0, maxGlobal));
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Scene Start, then a click on the start button: scene Screen.</summary>
    protected static void Launch()
    {
        Load("Start");
        Engine.Click(3, 0);
    }

    /// <summary>Launch, then as many levels passed as asked, then a started scene Main.</summary>
    protected static void Board(int level = 0)
    {
        Launch();
        for (int passed = 0; passed < level; passed++)
        {
            Levels.NextLevel();
            Engine.Frame();
        }
        Engine.Wait(1.1);
        Engine.Frame();
    }

    /// <summary>The land tile that has the most undiscovered neighbours.</summary>
    protected static GameObject Frontier() =>
        Tagged("Land").Where(l => !Monsters.Any(m => Distance(m, l) == 0))
                      .OrderByDescending(l => Around(l, "UndiscoveredLand").Length).First();

    /// <summary>Conquers the land nearest the exit until land touches it, then clicks the exit.</summary>
    protected static void WalkToExit()
    {
        while (!Tagged("Land").Concat(Tagged("ConquishedLand")).Any(l => Distance(l, TheExit) == 1))
            Click(Tagged("Land").OrderBy(l => Distance(l, TheExit)).First());
        Click(TheExit);
    }
}
