/*
 * Scrolls parallax background layers and drifting clouds as this object moves toward maxDistance.
 * The arrays back, coef and y are indexed together. Start fills empty slots with random clouds,
 * Update places every slot each frame, and Check runs once a second to replace clouds that have
 * drifted too far.
 */
using UnityEngine;

public class Background : MonoBehaviour {
    public bool darkClouds;
    float distance; //距离
    float startingY;

    public GameObject[] back; //背景物
    public float[] coef; //位置系数
    public float[] y;

    public float maxDistance; //背景的最大视距,投影距离
    float current; //由近至远，由系数得出的位置偏移
    public GameObject[] clouds;
    float[] offsetX;
    public bool noClouds;

    /// <summary>
    /// Set to -1 in four of ten runs, because Random.Range(0, 10) gives 0–9 and only 6–9 exceed 5;
    /// it picks which side clouds spawn on and which way they drift.
    /// </summary>
    int direction = 1;

    public bool ignoreY;

    void Start() {
        if (Random.Range(0, 10) > 5) {
            direction = -1;
        }
        distance = maxDistance - transform.position.x; //获取视距
        // Holds only ten slots, so back may have at most ten entries.
        offsetX = new float[10];

        for (int i = 0; i < back.Length; i++) {
            if (back[i] == null) {
                CloudCreate(i);
            }
            if (ignoreY) {
                y[i] = back[i].transform.position.y;
            }
        }
        InvokeRepeating("Check", 1f, 1f);
    }

    void Check() {
        for (int i = 0; i < back.Length; i++) {
            if (Mathf.Abs(offsetX[i]) > 10) {
                Destroy(back[i]);
                CloudCreate(i);
            }
        }
    }

    void Update() {
        // Runs from 0 at the start position to 1 at maxDistance: with maxDistance 100 and start x
        // 0, distance is 100 and x 50 gives 0.5.
        current = 1f - (maxDistance - transform.position.x) / distance;  //由近至远，由系数得出的位置偏移的绘制图层
        if (Time.timeScale != 0) {
            for (int i = 0; i < back.Length; i++) {
                //距离/远近不同的速度
                int layerCount = 5;
                if (noClouds) {
                    layerCount = 7;
                }
                if (i < layerCount && back[i] != null) {
                    if (!ignoreY) {
                        back[i].transform.position =
                        transform.position + new Vector3(-1 * coef[i] * current, y[i], 10f);
                    } else {
                        back[i].transform.position =
                        new Vector3(transform.position.x + -1 * coef[i] * current, y[i], 0f);
                    }
                } else {
                    // Each frame a cloud moves 0.065·coef/45 units against direction, so a cloud
                    // with a larger coef (up to 5) drifts faster.
                    offsetX[i] -= 0.065f * coef[i] / 45f * direction;
                    if (back[i] != null) {
                        back[i].transform.position = transform.position
                        + new Vector3(-1 * current + offsetX[i], y[i], 10f); //反方向带动背景物  //新的x位置（方向偏移角）　偏移位置　　系数　　类别偏移 / 偏移量： 偏移幅度
                    }
                }
            }
        }
    }

    void CloudCreate(int index) {
        // Clouds spawn 9.9 units out on the direction side and drift the opposite way, so Check
        // replaces them once they pass 10 units on the far side.
        float spawnX = 9.9f * direction;
        float height = Random.Range(1, 3.5f);
        back[index] = Instantiate(clouds[Random.Range(0, clouds.Length)], transform.position + new Vector3(spawnX, height, 10f), Quaternion.identity);
        if (darkClouds) { back[index].GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.38f, 0.38f); }
        y[index] = height;
        coef[index] = Random.Range(1f, 5f);
        offsetX[index] = spawnX;
    }
}
