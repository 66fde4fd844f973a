/*
 * Unity component holding two public Transform references; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class Dock : MonoBehaviour {
    public Transform other_Dock;
    public Transform my_Dock;
    private void Start() {
    }

    private void Update() {
        
    }

}
