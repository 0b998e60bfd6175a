/*
 * Builds in code what the game's scenes hold. Setup resets the engine, makes the prefabs, and
 * registers one builder per scene that the engine runs each time that scene loads. The prefabs are
 * made with prefab: true, so they stay out of Engine.Objects. The static prefab fields are read
 * later by the builders and the tests, and the Main builder hands the same tile prefabs to
 * GameManager and Generator. Each object made here gets a SpriteRenderer at (x, y, 0); a null
 * sprite name leaves that renderer empty.
 */
using System;
using UnityEngine;

/// <summary>
/// What the editor would hold: the prefabs, with blank placeholder sprites and clips, and the
/// objects of each scene. Setup gives a fresh engine with every scene registered.
/// </summary>
public static class Scenes
{
    public static GameObject persistentManager, land, conquishedLand, castle, exit, undiscoveredLand, monster;

    public static void Setup()
    {
        // Reset comes first: it drops the scenes registered before and marks the old scene objects
        // destroyed, so calling Setup again, as each test does, starts from nothing.
        Engine.Reset();

        // As a prefab this object is not in Engine.Objects, so a search by the PersistentManager
        // tag finds nothing until a copy of it is in a scene.
        persistentManager = Make("persistent manager", 0, 0, null, "PersistentManager", prefab: true);
        var levels = persistentManager.AddComponent<PersistentManager>();
        levels.nb_levels = 3;
        levels.levels_screens = new[] { new Sprite("1st level"), new Sprite("2nd level"), new Sprite("3rd level") };
        // The curves are linear between their keys and flat past them; for example monster_proba
        // read at 0.5 gives 0.1 + 0.3 × 0.5 = 0.25.
        levels.monster_proba = new AnimationCurve(new Keyframe(0, 0.1f), new Keyframe(1, 0.4f));
        levels.firstTurn_global_monsters = new AnimationCurve(new Keyframe(0, 4), new Keyframe(1, 1));
        levels.max_globalMonsters_eachTurn = new AnimationCurve(new Keyframe(0, 2), new Keyframe(1, 4));

        conquishedLand = Make("conquished land", 0, 0, "Owned land", "ConquishedLand", prefab: true);
        conquishedLand.AddComponent<ConquishedLand>();
        land = Make("land", 0, 0, "Land", "Land", prefab: true);
        // The Land prefab points at the ConquishedLand prefab, so that one has to be made first.
        land.AddComponent<Land>().conquishedLand = conquishedLand;
        castle = Make("castle", 0, 0, "Castle", "Castle", prefab: true);
        exit = Make("exit", 0, 0, "Exit", prefab: true);
        exit.AddComponent<Exit>();
        undiscoveredLand = Make("undiscovered land", 0, 0, "Unknown", "UndiscoveredLand", prefab: true);
        monster = Make("monster", 0, 0, "Monster", prefab: true);
        monster.AddComponent<Monster>();

        Engine.Register("Start", () =>
        {
            Make("start button", 3, 0, "Start").AddComponent<LaunchGame>().persistentManager = persistentManager;
            var flicker = Make("intro castle", 3, 4, "1st castle").AddComponent<Flicker>();
            flicker.sprites = new[] { new Sprite("1st castle"), new Sprite("2nd castle"), new Sprite("3rd castle") };
            flicker.interval = 0.3f;
            // Scale 1.5 and translate (1, 0, 0): the intro test finds this land at (4, 2) with
            // scale 1.5 after about 1.4 s.
            var grow = Make("intro land", 3, 2, "Land").AddComponent<TranslateScaleOnStart>();
            (grow.scale, grow.translate, grow.nb_iter, grow.time_transition) = (1.5f, new Vector3(1, 0, 0), 10, 1);
            var asset = Make("intro asset", 0, 5, null);
            asset.AddComponent<RandomSprite>().sprites = new[] { new Sprite("Knight"), new Sprite("Dragon"), new Sprite("Peasant") };
            asset.AddComponent<DestroyOnClick>().wait = 0.5f;
            var credits = Make("credits", 7, 5, "Credits");
            credits.AddComponent<SoundOnClick>().sound = new AudioClip("Credits voice", 2);
            credits.AddComponent<AudioSource>();
            credits.AddComponent<DestroyOnClick>().wait = 2;
            Make("buy button", 7, 0, "Buy").AddComponent<BuyGui>().clicked = new Sprite("Thanks");
            // Music and the scene switcher have no sprite and sit at negative positions, outside
            // the 8 by 6 grid that Program prints.
            var music = Make("music", -1, -1, null);
            music.AddComponent<PlayLoop>().clips = new[] { new AudioClip("Theme A", 3), new AudioClip("Theme B", 2) };
            music.AddComponent<AudioSource>();
            Make("scene switcher", -2, -1, null).AddComponent<ChangementScene>().Scene_names = new[] { "Start", "Win" };
        });

        Engine.Register("Screen", () =>
        {
            // The card starts with no sprite; the tests find it showing the current level's
            // screen, such as 2nd level at level 1.
            var card = Make("level card", 3, 3, null);
            card.AddComponent<LevelScreenSprite>();
            var click = card.AddComponent<TranslateAndScaleOnClick>();
            (click.onClick, click.scale, click.translate) = (new AudioClip("Card click", 0.2f), 1.5f, new Vector3(0, 1, 0));
            (click.time_transition, click.time_upscale) = (0.2f, 0.2f);
            card.AddComponent<AudioSource>();
        });

        Engine.Register("Main", () =>
        {
            var manager = Make("game manager", -1, -1, null, "GameManager");
            var game = manager.AddComponent<GameManager>();
            // The first and last entries are the same prefab, so default_tile and
            // undiscoveredLand_tile are one object for both components.
            var tiles = (undiscoveredLand, land, conquishedLand, castle, exit, undiscoveredLand);
            (game.default_tile, game.land_tile, game.conquished_tile, game.castle_tile, game.exit_tile, game.undiscoveredLand_tile) = tiles;
            game.monster_prefab = monster;
            game.monstersTurnSound = new AudioClip("Monsters' turn", 0.5f);
            game.monsterDieSound = new AudioClip("Monster dies", 0.3f);
            game.playerLostSound = new AudioClip("You lost", 1);
            // The board spans x 0 to 7 and y 0 to 5 in steps of 1: 48 cells, the same 8 by 6 grid
            // Program prints.
            var board = manager.AddComponent<Generator>();
            (board.default_tile, board.land_tile, board.conquished_tile, board.castle_tile, board.exit_tile, board.undiscoveredLand_tile) = tiles;
            (board.minX, board.maxX, board.minY, board.maxY, board.tile_step) = (0, 7, 0, 5, 1);
            manager.AddComponent<AudioSource>();
        });

        Engine.Register("Lost", () =>
        {
            Make("you lost", -1, -1, null).AddComponent<YouLost>();
            Make("defeat", 3, 3, "Defeat").AddComponent<DestroyOnClick>().wait = 0.5f;
        });

        Engine.Register("Win", () =>
        {
            Make("victory", 3, 3, "Victory").AddComponent<DestroyOnClick>().wait = 0.5f;
            // The persistent manager is looked up when the button is clicked, not when the scene
            // is built.
            Make("menu button", 3, 1, "Menu").AddComponent<ClickEvent>().onClick = () =>
                GameObject.FindGameObjectWithTag("PersistentManager").GetComponent<PersistentManager>().ResetStart();
        });
    }

    static GameObject Make(string name, float x, float y, string sprite, string tag = "Untagged", bool prefab = false)
    {
        var made = new GameObject(name, prefab) { tag = tag };
        made.transform.position = new Vector3(x, y, 0);
        made.AddComponent<SpriteRenderer>().sprite = sprite == null ? null : new Sprite(sprite);
        return made;
    }
}

/// <summary>The editor's click event: a button whose handler is set where the scene is made.</summary>
public class ClickEvent : MonoBehaviour
{
    public Action onClick;

    /// <summary>
    /// The engine calls this by reflection when a click falls inside the object's square.
    /// </summary>
    void OnMouseDown() => onClick();
}
