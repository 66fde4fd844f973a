/*
 * Refreshes a bar image every health_time seconds instead of every frame. It fills from the
 * player's energy level when level is 0 and from health level otherwise; Unity clamps fillAmount
 * to the range 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health_Bar : MonoBehaviour
{
    public float health_time=0.5f;
    float health_timer;
    Image bar;
    public Player_Brain player;
    public int level;

    // Start is called before the first frame update
    void Start()
    {
        health_timer = health_time;
        bar = gameObject.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        health_timer-=Time.deltaTime;
        if(health_timer <= 0)
        {
            if(level == 0)
            {
                bar.fillAmount = player.enegy_level;
            }
            else
            {
                bar.fillAmount = player.health_level;
            }
           
        health_timer = health_time;
        }
    }
}
