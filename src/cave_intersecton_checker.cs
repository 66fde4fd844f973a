/*
 * A build-panel button that binds itself to its cave_type and is disabled when that cave would
 * overlap colliders at the current dock.
 */
using UnityEngine;

public class cave_intersecton_checker : MonoBehaviour
{
    public Build_Panel builder_panel;
    public int cave_type;
    public float check_scale_modifier = 5;
    private Build_Initiator builder;
    private UnityEngine.UI.Button btn;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void init() {
        btn = GetComponent<UnityEngine.UI.Button>();
        // Clearing first keeps repeated init calls from stacking click handlers.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => selected_build_type(cave_type));
        Debug.Log("init");

        builder = builder_panel.current_dock.GetComponent<Build_Initiator>();
        bool can_build = !builder.check_collison(builder_panel.cave_types[cave_type], builder_panel.nest, builder_panel.m_LayerMask,check_scale_modifier);
        btn.interactable = can_build;

    }

    public void selected_build_type(int build_kind)
    {
        Debug.Log("buil btn clicked");
        // Uses the dock cached at the last init, not whatever the panel holds now.
        builder.start_build(builder_panel.cave_types[build_kind], builder_panel.nest);
        builder_panel.gameObject.SetActive(false);
    }
}
