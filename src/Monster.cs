using UnityEngine;

public class Monster : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A click kills the monster, but only outside the monsters' turn.
    /// </summary>
    private void OnMouseDown() {
        GameManager manager = GameObject.FindGameObjectWithTag("GameManager")
                                .GetComponent<GameManager>();
        if(manager.clicksLocked()){
            return;
        }
        manager.monsterClicked(this.gameObject);
    }

    // Real action happens in Game manager, but asks it the surroundings
    public void move()
    {
        GameManager manager = GameObject.FindGameObjectWithTag("GameManager")
                                .GetComponent<GameManager>();
        GameObject castle = GameObject.FindGameObjectWithTag("Castle");

        uint castle_x = manager.floatToUIntX(castle.transform.position.x);
        uint castle_y = manager.floatToUIntY(castle.transform.position.y);

        uint monster_x = manager.floatToUIntX(this.transform.position.x);
        uint monster_y = manager.floatToUIntY(this.transform.position.y);

        // Moves one step toward the castle on each axis, diagonally when both differ; from (2,5)
        // to a castle at (4,4) it goes to (3,4).
        uint future_x = castle_x > monster_x ? monster_x + 1 : (castle_x < monster_x ? monster_x - 1 : monster_x);
        uint future_y = castle_y > monster_y ? monster_y + 1 : (castle_y < monster_y ? monster_y - 1 : monster_y);

        //if at future (x,y) a monster is alone, kill it !!
        GameObject future = manager.monsterAt(future_x, future_y);
        // A monster standing in the target cell is destroyed, so the move always goes ahead.
        if(future != null ){
            manager.deleteMonster(future);
        }
        manager.moveMonster(gameObject, future_x, future_y);
    }
}
