/*
 * Keeps the level index across scene loads and turns it into difficulty settings: each current_
 * getter evaluates its curve at current_level divided by nb_levels, and NextLevel advances the
 * index, loading Screen or, past the last level, Win.
 */
using UnityEngine;

public class PersistentManager : MonoBehaviour
{
    public int nb_levels;
    public Sprite[] levels_screens; //indexed same as the levels.
    public AnimationCurve monster_proba;
    public AnimationCurve firstTurn_global_monsters;
    public AnimationCurve max_globalMonsters_eachTurn;

    public int current_level;


    // called through events to go to next level
    public void NextLevel()
    {
        current_level += 1;
        if (current_level < nb_levels)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Screen");
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Win");
        }
    }

    public void ResetStart(){
        current_level = 0;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
    }

    public void RestartToFirstLevel()
    {
        current_level = 0;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Screen");
    }

    /// <summary>
    /// For example level 2 of 5 gives 0.4, and the first level always evaluates the curves at 0.
    /// </summary>
    private float level_parameter(){
        return current_level / (float) nb_levels;
    }

    public float current_monster_proba(){
        return monster_proba.Evaluate(level_parameter());
    }

    // negative means disable it
    public uint current_firstTurn_global_monsters(){
        float res =  firstTurn_global_monsters.Evaluate(level_parameter());
        // A negative curve value becomes 10000, putting the first global spawn turn far out;
        // otherwise the value is truncated, so 3.8 gives 3.
        return res < 0 ? 10000 : (uint) res;
    }

    public uint current_max_globalMonsters_eachTurn(){
        float res =  max_globalMonsters_eachTurn.Evaluate(level_parameter());
        return res < 0 ? 0 : (uint) res;
    }

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        current_level = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
