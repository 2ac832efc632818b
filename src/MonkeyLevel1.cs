/*
 * Paces a second arena. The Setup chain sets the four monkeys' gravityScale to 0.5 at 15, 30, 42
 * and 52 seconds. Spawn rotates through three enemies: a toad, then a firetoad, then a bug, then
 * back to the toad. Each spawn reschedules itself after period, which drops by one per spawn down
 * to 6. A megacoin appears every 10 seconds while GameLogic's currentTime is below 71.
 */
using UnityEngine;

 public class MonkeyLevel1: MonoBehaviour
{
    public GameObject monkey1;
    public GameObject monkey2;
    public GameObject monkey3;
    public GameObject monkey4;
    public GameObject toad;
    public GameObject firetoad;
    public GameObject bug;

    public float period;
    int type;
    GameObject current;
    public GameObject megacoin;
    GameObject pointer;

    void Start()
    {
        pointer = GameObject.Find("pointer");
        Invoke("Setup1", 15);
        // The first spawn waits the full inspector period, so a period of 0 spawns on the first
        // frame.
        Invoke("Spawn", period);
        InvokeRepeating("Coin", 10, 10);
    }

    void Coin()
    {
     if  (pointer.GetComponent<GameLogic>().currentTime<71)
        Instantiate(megacoin, new Vector3(1.55f, 4.9f, 0), Quaternion.identity);
    }

    void Spawn()
    {

        // type picks this spawn's enemy and is moved to the next case, so spawns go toad,
        // firetoad, bug, toad, and so on.
        switch (type)
        {
            case 0:
                GameObject newToad = Instantiate(toad, new Vector3(-4.73f, 4.8f, 0), Quaternion.identity);
                Jumping jump = newToad.GetComponent<Jumping>();
                // The toad starts jumping right, with maxHP 4, speed (6, 6), 5 jumps and a 1
                // second cd, and doesn't jump on spawn.
                newToad.GetComponent<HitPoints>().maxHP = 4;
                jump.speed = new Vector2(6f, 6f);
                jump.jumps = 5;
                jump.right = true;
                jump.cd = 1f;
                jump.dontJumpOnStart = true;
                type++;
                break;

            case 1:
                Instantiate(firetoad, new Vector3(8.31f, 4.8f, 0), Quaternion.identity);
                type++;
                break;

            case 2:
 
                GameObject newBug = Instantiate(bug, new Vector3(9.19f, -1.59f, 0), Quaternion.identity);
                HoverPlatform hover = newBug.GetComponent<HoverPlatform>();
                newBug.GetComponent<HitPoints>().maxHP = 4;
            // The bug hovers across a range of 20 units to the left over 3 seconds, with maxHP 4.
            hover.range = new Vector2(-20f, 0);
            hover.time = 3f;
                type = 0;
                break;
        }

        // A period of 9 gives later waits of 8, 7, 6, 6, and so on.
        if (period > 6)
            period--;
        Invoke("Spawn", period);
    }


    void Setup1()
    {
        monkey1.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
        Invoke("Setup2", 15);
    }

    void Setup2()
    {
        monkey2.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
        Invoke("Setup3", 12);
    }

    void Setup3()
    {
        monkey3.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
        Invoke("Setup4", 10);
    }

    void Setup4()
    {
        monkey4.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
    }
}
