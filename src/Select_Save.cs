/*
 * Makes its Button pass this save slot's index i to UI_Controller.set_save_path when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Select_Save : MonoBehaviour {

    private Button btn;
    public UI_Controller ui;
    public int i;
	// Use this for initialization
	void Start () {
        btn = this.GetComponent<Button>();
        // Clears other listeners, so a click only selects this slot; i and ui are set by
        // UI_Controller.check_saves.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => select_save());
	}
	
    public void select_save()
    {
        ui.set_save_path(i);
    }
}
