using System;
using UnityEngine;

// Attached on Game Manager preafb, used in all levels.
public class Generator : MonoBehaviour
{
    public GameObject default_tile;
    public GameObject land_tile;
    public GameObject conquished_tile;
    public GameObject castle_tile;
    public GameObject exit_tile;
    public GameObject undiscoveredLand_tile;

    public float minX;
    public float maxX;

    public float minY;
    public float maxY;

    public float tile_step;

    bool[][] occupancy_grid;
    uint width;
    uint height;

    // place from center (x,y)
    void PlaceTile(GameObject tile, uint x, uint y)
    {
        // Off-board indices are skipped; the castle border loops rely on this at the right and top
        // edges.
        if(x >= width || y >= height){
            return;
        }

        //hopefully not needed without reuse of the method
        if(occupancy_grid[x][y]){
            return;
        }

        // real coordinates...
        float posx = minX + x * tile_step;
        float posy = minY + y * tile_step;

        GameObject tilePlaced = Instantiate(tile, new Vector3(posx, posy, 0), Quaternion.identity);

        occupancy_grid[x][y] = true;

        GameObject manager = GameObject.FindGameObjectWithTag("GameManager");
        manager.GetComponent<GameManager>().SetTile(tilePlaced, x, y);
    }


    // Start is called before the first frame update
    void Start()
    {
        // Uses the same formula as setTileBoardSize so the two grids have the same size.
        width = (uint) ((maxX-minX) / tile_step + 1.0f);
        height = (uint) ((maxY-minY) / tile_step + 1.0f);

        GameObject manager = GameObject.FindGameObjectWithTag("GameManager");
        manager.GetComponent<GameManager>().setTileBoardSize(minX,maxX,minY,maxY,tile_step);

        occupancy_grid = new bool[width][];
        for (uint i = 0; i < width; i++){
            occupancy_grid[i] = new bool[height];
            for(uint j = 0; j < height; j++){
                occupancy_grid[i][j] = false;
            }
        }

        // The int overload excludes the upper bound, so the castle index stays within 0 to
        // width-1.
        uint castle_x = (uint) UnityEngine.Random.Range(0,(int)width);
        uint castle_y = (uint) UnityEngine.Random.Range(0,(int)height);

        // land pateau around castle
        // castle position must stay in [0, width-1]
        PlaceTile(castle_tile, castle_x, castle_y);
        // Covers the castle's 3x3 neighbourhood; the castle cell is already occupied and is
        // skipped.
        for(uint i = castle_x==0 ? castle_x : castle_x-1; i < castle_x + 2; i++){
            for(uint j = castle_y==0 ? castle_y : castle_y-1; j < castle_y + 2; j++){
                // no need tu update occupancy_grid (PlaceTile update it)
                PlaceTile(land_tile, i, j);
            }
        }

        // exit random place in non occupied place
        uint exit_x, exit_y;
        // Repeats until it finds a free cell; on a 3x3 board or smaller there may never be one.
        do{
            exit_x = (uint)UnityEngine.Random.Range(0,(int)width);
            exit_y = (uint)UnityEngine.Random.Range(0,(int)height);
        } while(occupancy_grid[exit_x][exit_y]);
        PlaceTile(exit_tile, exit_x, exit_y);

        //land is undiscovered by default
        for(uint i = 0; i < width; i++){
            for(uint j = 0; j < height; j++){
                PlaceTile(undiscoveredLand_tile, i, j);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
