using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the tile grid and the monster grid, turns tile clicks into conquests and runs the
/// monsters' turn.
/// </summary>
public class GameManager : MonoBehaviour
{
    public GameObject default_tile;
    public GameObject land_tile;
    public GameObject conquished_tile;
    public GameObject castle_tile;
    public GameObject exit_tile;
    public GameObject undiscoveredLand_tile;
    public GameObject monster_prefab;

    public AudioClip monstersTurnSound;
    public AudioClip monsterDieSound;
    public AudioClip playerLostSound;

    GameObject[][] tiles;
    List<GameObject> monsters;
    List<GameObject> monsters_stillhavetoplay;

    bool player_lost;
    /// <summary>
    /// A cell holds the monster standing there, or null when it is empty.
    /// </summary>
    GameObject[][] monster_occupancy; // same array size as tiles
    float monster_proba;
    bool clickslocked;
    uint turn_number;
    uint first_turn_globalmonsters;
    uint maxglobalmonsters_perturn;
    // boundaries and size of the tiles array
    uint width;
    uint height;
    /// <summary>
    /// Grid index (i, j) maps to world position (min_X + i*step, min_Y + j*step).
    /// </summary>
    float min_X;
    float max_X;
    float min_Y;
    float max_Y;
    float step; // distance between each tile (horizontal and vertical)

    public GameManager() {
    }

    public void newMonster(uint x, uint y) {
        GameObject monster = Instantiate(monster_prefab,
                        new Vector3(uintToFloatX(x), uintToFloatY(y), -0.1f),
                        Quaternion.identity);
        monsters.Add(monster);
        // Overwrites any monster already recorded in the cell; callers are expected to pick an
        // empty cell.
        monster_occupancy[x][y] = monster;
    }

    public bool clicksLocked()
    {
        return clickslocked;
    }

    // Play monsters turn
    public IEnumerator monstersTurn()
    {
        Debug.Log("Monsters turn!!");

        // The counter goes up on every call, including peaceful turns that return early.
        turn_number++;
        // peaceful days
        if(monsters.Count == 0 && turn_number <= first_turn_globalmonsters){
            yield break;
        }

        // Locks tile and monster clicks until the turn ends, so no new turn can start halfway
        // through.
        clickslocked = true;

        yield return new WaitForSeconds(0.5f);

        // Takes a snapshot, so monsters spawned later in this turn do not move until the next
        // turn.
        foreach (GameObject monster in monsters){
            monsters_stillhavetoplay.Add(monster);
        }
        // idea design: each monster walks one after the other, it looks long but the game is slow paced so I thought that would be a good idea

        // audio source du game manager play the sound, need to be loud :)
        gameObject.GetComponent<AudioSource>().PlayOneShot(monstersTurnSound);

        while(monsters_stillhavetoplay.Count != 0){
            // deleteMonster also drops a monster from this list, so one killed by a neighbour
            // never gets to move.
            GameObject monster = monsters_stillhavetoplay[0];
            // remove before move because we dont want the exact same monster to move twice (sus)
            monsters_stillhavetoplay.Remove(monster);
            monster.GetComponent<Monster>().move();
        }

        // final sequence design
        if(player_lost){
            yield return new WaitForSeconds(0.5f);
            gameObject.GetComponent<AudioSource>().PlayOneShot(playerLostSound);
            yield return new WaitForSeconds(playerLostSound.length);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Lost");
        }

        if(turn_number > first_turn_globalmonsters){
            // The int overload of Random.Range excludes its upper bound, so with a max of 3 this
            // gives 0 to 2.
            uint howMany = (uint) Random.Range(0,(int)maxglobalmonsters_perturn);
            for(uint i = 0; i < howMany; i++){
                SpawnGlobalMonster();
            }
        }

        clickslocked = false;
    }

    public void SpawnGlobalMonster()
    {
         //new monster must not be placed where another one is
        // search limited to some number of iterations for At each turn, the monsters have a chance to spawn at a random position, providing it’s not already occupied by another monster.
        // Additionally, each turn the monsters also  have another chance to appear in regions that you just discovered. So if the player goes past north, monsters may spawn there.
        uint ran_x, ran_y;
        uint iter = 0;
        // Keeps drawing while the cell is occupied, discovered or not.
        do {
            ran_x = (uint) Random.Range(0f,width);
            ran_y = (uint) Random.Range(0f,height);
            iter++;
        } while (iter < 1000 && thereis_monster(ran_x, ran_y));

        // After 1000 draws without a free cell, no monster is spawned this time.
        if(iter >= 1000){
            return;
        }

        newMonster(ran_x, ran_y);
    }

    public void setTileBoardSize(float minX,float maxX,float minY,float maxY,float in_step){
        min_X = minX;
        min_Y = minY;
        max_X = maxX;
        max_Y = maxY;
        // Adding 1 counts both ends; from 0 to 4 with step 1 this gives 5 columns. The cast
        // truncates.
        width = (uint) ((maxX-minX)/in_step + 1.0f);
        height = (uint) ((maxY-minY)/in_step + 1.0f);
        step = in_step;

        // Must be called before any SetTile or monster call, because these arrays start null.
        tiles = new GameObject[width][];
        for (uint i = 0; i < width; i++){
            tiles[i] = new GameObject[height];
            for(uint j = 0; j < height; j++){
                tiles[i][j] = null;
            }
        }

        monster_occupancy = new GameObject[width][];
        for (uint i = 0; i < width; i++){
            monster_occupancy[i] = new GameObject[height];
            for(uint j = 0; j < height; j++){
                monster_occupancy[i][j] = null;
            }
        }
    }

    public uint floatToUIntX(float fx){
        float normalized = (fx-min_X) / step;
        // Positions left of min_X are clamped to column 0; nothing clamps the upper end.
        return normalized < 0 ? 0 : (uint) normalized;
    }

    public uint floatToUIntY(float fy){
        float normalized = (fy-min_Y) / step;
        return normalized < 0 ? 0 : (uint) normalized;
    }
    public float uintToFloatX(uint x){
        return x * step + min_X;
    }
    public float uintToFloatY(uint y){
        return y * step + min_Y;
    }

    public void SetTile(GameObject tile, uint x, uint y){
        // Out-of-range indices are ignored, which is why edge tiles never throw here.
        if(x >= width || y >= height){
            return;
        }

        // Destroys whatever tile was in the cell, so only one tile object is kept per cell.
        if(tiles[x][y] != null){
            Destroy(tiles[x][y]);
        }
        tiles[x][y] = tile;
    }
    public void SetTile(GameObject tile, float x, float y){
        SetTile(tile, floatToUIntX(x), floatToUIntY(y));
    }

    public void LandTileClicked(GameObject landTile)
    {
        ReplaceTile(landTile, conquished_tile);
        // Every conquest hands the turn to the monsters.
        StartCoroutine(monstersTurn()); // will check if monsters still around
    }

    public void ReplaceTile(GameObject originalTile,GameObject new_tile_prefab){
        // without this, it adds an offset. weird.
        float x = originalTile.transform.position.x;
        float y = originalTile.transform.position.y;

        // Uses z = 0 whatever the original tile's depth was.
        GameObject newTile = Instantiate(new_tile_prefab, new Vector3(x,y,0), Quaternion.identity);

        // The new tile replaces and destroys the old one in the grid.
        SetTile(newTile, originalTile.transform.position.x, originalTile.transform.position.y);
    }

    public void discoverAround(GameObject tile){
        
        //position of a tile
        float tile_x = tile.transform.position.x;
        float tile_y = tile.transform.position.y;
        //coordinates of a tile
        uint x = floatToUIntX(tile_x);
        uint y = floatToUIntY(tile_y);

        // Clamps the 3x3 window to the board edges; at column 0 it covers columns 0 and 1 only.
        uint x_low = x==0 ? x : x-1;
        uint x_high = x<width-1 ? x+1 : x;
        uint y_low = y==0 ? y : y-1;
        uint y_high = y<height-1 ? y+1 : y;

        //set unknown around to know and add monsters if probability :)
        for(uint i = x_low; i<= x_high; i++){
            for(uint j = y_low; j<= y_high; j++){
                if(tiles[i][j] == null){ continue;}

                if(tiles[i][j].CompareTag("UndiscoveredLand")){
                    ReplaceTile(tiles[i][j],land_tile);
                    // Each newly revealed tile spawns a monster with probability monster_proba,
                    // unless a monster already stands there.
                    if(Random.Range(0f,1f) < monster_proba && !thereis_monster(i, j)){
                        newMonster(i,j);
                    }
                }
            }
        }
    }

    // so that the player cannot stop near an exit and call it a day
    public bool isNearDiscovered(GameObject tile){
        //position of a tile
        float tile_x = tile.transform.position.x;
        float tile_y = tile.transform.position.y;
        //indexes of a tile
        uint x = floatToUIntX(tile_x);
        uint y = floatToUIntY(tile_y);

        uint x_low = x==0 ? x : x-1;
        uint x_high = x<width-1 ? x+1 : x;
        uint y_low = y==0 ? y : y-1;
        uint y_high = y<height-1 ? y+1 : y;

        for(uint i = x_low; i<= x_high; i++){
            for(uint j = y_low; j<= y_high; j++){
                if(tiles[i][j] == null){ continue;}

                // Land or conquered land next to the exit counts as discovered, and the exit cell
                // itself is in the window.
                if(tiles[i][j].CompareTag("Land")){
                    return true;
                }
                if(tiles[i][j].CompareTag("ConquishedLand")){
                    return true;
                }

            }
        }

        return false;
    }

    public void monsterClicked(GameObject monster)
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(monsterDieSound);

        deleteMonster(monster);

        // Killing a monster also costs a turn, as conquering a tile does.
        StartCoroutine(monstersTurn()); // will check if monsters still around
    }

    public void deleteMonster(GameObject monster){

        // The cell is taken from the monster's current position, so the monster must be inside the
        // board.
        uint x = floatToUIntX(monster.transform.position.x);
        uint y = floatToUIntY(monster.transform.position.y);

        monster_occupancy[x][y] = null;

        monsters.Remove(monster);
        // Removing it here keeps a killed monster from moving later in the same turn.
        monsters_stillhavetoplay.Remove(monster);

        Destroy(monster);
    }

    public bool thereis_monster(uint x, uint y){
        return monster_occupancy[x][y] != null;
    }

    public bool thereis_monster(float x, float y){
        return thereis_monster(floatToUIntX(x), floatToUIntY(y));
    }

    public GameObject monsterAt(uint x, uint y){
        return monster_occupancy[x][y];
    }

    public GameObject monsterAt(float x, float y){
        return monsterAt(floatToUIntX(x), floatToUIntY(y));
    }

    // Attention, actually moves it
    public void moveMonster(GameObject monster, uint newX, uint newY){
        
        Debug.Log("Monster trying to move to "+newX+", "+newY);
        // Stops if the target cell is taken, so two monsters never share a cell.
        if(thereis_monster(newX, newY)){
            Debug.Log("Failed!");
            Debug.LogError("Failed!");
            return;
        }

        uint x = floatToUIntX(monster.transform.position.x);
        uint y = floatToUIntY(monster.transform.position.y);

        // Clears the old cell before filling the new one; when a monster stays in place, its own
        // cell would block the move.
        monster_occupancy[x][y] = null;

        monster_occupancy[newX][newY] = monster;

        monster.transform.position = new Vector3(uintToFloatX(newX), uintToFloatY(newY), -0.1f);

        // castle threatened...
        GameObject castle = GameObject.FindGameObjectWithTag("Castle");
        uint castle_x = floatToUIntX(castle.transform.position.x);
        uint castle_y = floatToUIntY(castle.transform.position.y);

        if(newX == castle_x && newY == castle_y){
            // Only sets a flag; the monster turn loads the Lost scene after every monster has
            // moved.
            player_lost = true; // loss is asynchronous
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        monsters = new List<GameObject>();
        monsters_stillhavetoplay = new List<GameObject>();
        clickslocked = false;
        player_lost = false;

        PersistentManager p_manag = GameObject.FindGameObjectWithTag("PersistentManager")
                                    .GetComponent<PersistentManager>();
        // The level settings are read once from the PersistentManager when the scene starts.
        monster_proba = p_manag.current_monster_proba();
        turn_number = 0;
        first_turn_globalmonsters = p_manag.current_firstTurn_global_monsters();
        maxglobalmonsters_perturn = p_manag.current_max_globalMonsters_eachTurn();
    }

    // Update is called once per frame
    void Update()
    {

    }

}
