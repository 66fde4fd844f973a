/*
 * Writes a slider's value, rounded, into a patrol-radius label.
 */
using UnityEngine;
using UnityEngine.UI;
public class Slider_Change : MonoBehaviour {

    public Slider slider;
	// Use this for initialization
	void Start () {
		
	}
	
	public void change_text (Text txt) {
        float v = slider.value;
        // Example: 12.6 shows as 13.
        txt.text = "Partrol in a radius of: " + Mathf.RoundToInt(v).ToString();
	}
}
