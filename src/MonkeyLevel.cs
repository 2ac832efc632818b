/*
 * Paces an arena with timed Invoke chains. Setup1 to Setup4 set each monkey's gravityScale to 0.5
 * at 11, 22, 32 and 39 seconds. A toad spawns every period seconds starting at 10, a firetoad
 * appears every 25 seconds at one of three spots, and a megacoin appears every 12 seconds while
 * GameLogic's currentTime is below 61.
 */
using UnityEngine;

 public class MonkeyLevel: MonoBehaviour
{
    public GameObject monkey1;
    public GameObject monkey2;
    public GameObject monkey3;
    public GameObject monkey4;
    public GameObject toad;
    public GameObject firetoad;
    public GameObject bug;

    public float period;
    int spawnCount;
    GameObject current;
    public GameObject megacoin;
    GameObject pointer;

    void Start()
    {
        pointer = GameObject.Find("pointer");
        Invoke("Setup1", 11);
        Invoke("Spawn", 10);
        InvokeRepeating("Bee", 25, 25);
        InvokeRepeating("Coin", 12, 12);
    }

    void Coin()
    {
      // The pointer object's GameLogic is looked up on every call, so the coin stops appearing
      // once currentTime reaches 61.
      if  (pointer.GetComponent<GameLogic>().currentTime<61)
        Instantiate(megacoin, new Vector3(1.55f, 4.9f, 0), Quaternion.identity);
    }

    void Spawn()
    {
        GameObject newToad = Instantiate(toad, new Vector3(8.42f, 4.8f, 0), Quaternion.identity);
        Jumping jump = newToad.GetComponent<Jumping>();
        // Each toad starts jumping left, with speed (3, 4) and 38 jumps, and doesn't jump on
        // spawn.
        jump.speed = new Vector2(3f, 4f);
        jump.jumps = 38;
        jump.right = false;
        jump.dontJumpOnStart = true;
        // spawnCount is counted here but not read by this class.
        spawnCount++;

        if (period > 6)
            period--;
        Invoke("Spawn", period);
    }

    void Bee()
    {
        // Random.Range with integer arguments returns 0 to 9, so f > 7 (8 or 9) is 20 percent, f <
        // 4 is 40 percent, and 4 to 7 is 40 percent.
        float f = Random.Range(0, 10);
        Vector2 v;
        if (f>7)
            v = new Vector2(4, 0.7f); 
        else if (f<4)
            v = new Vector2(-0.6f, 0.88f);
        else
            v = new Vector2(-0.92f, 2.7f);
        // Each firetoad spawned here gets a maxHP of 4.
        Instantiate(firetoad, v, Quaternion.identity).GetComponent<HitPoints>().maxHP = 4;      
    }


    void Setup1()
    {
        monkey1.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
        Invoke("Setup2", 11);
    }

    void Setup2()
    {
        monkey2.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
          Invoke("Setup3", 10);
    }

    void Setup3()
    {
        monkey3.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
        Invoke("Setup4", 7);
    }

    void Setup4()
    {
        monkey4.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
        
    }

  
}
