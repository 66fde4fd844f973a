/*
 * Unity component exposing is_reservated and kind, defaulting to false and 0; its hooks are empty.
 */
using UnityEngine;

public class Food : MonoBehaviour {
    public bool is_reservated = false;
    public int kind = 0;
    private void Start() {
    }

    private void Update() {
        
    }
}
