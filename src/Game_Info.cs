using UnityEngine;

public class Game_Info : MonoBehaviour
{
    public bool new_game= true;
    public string save_path;
    public int mode;
    public int size;
    // Start is called before the first frame update
    void Start()
    {
        // Kept across scene loads so the chosen save path and mode reach the game scene.
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
