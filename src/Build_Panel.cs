/*
 * Build menu for the dock in current_dock: refreshes each cave button's collision check and
 * forwards a chosen cave type to that dock.
 */
using System.Collections.Generic;
using UnityEngine;

public class Build_Panel : MonoBehaviour
{
    public GameObject current_dock;
    public Nest_Info nest;
    public List<GameObject> cave_types = new List<GameObject>();
    public LayerMask m_LayerMask;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void selected_build_type(int build_kind)
    {
        // build_kind indexes cave_types; the panel hides itself once the build starts.
        current_dock.GetComponent<Build_Initiator>().start_build(cave_types[build_kind], nest);
        gameObject.SetActive(false);
    }

    public void configure_buttons()
    {
        if (current_dock != null)
        {
            // The loop stops before the last child, so that child is never initialised.
            for (int i = 0; i < transform.childCount - 1; i++)
            {
                if (transform.GetChild(i).GetComponent<cave_intersecton_checker>())
                {
                    transform.GetChild(i).GetComponent<cave_intersecton_checker>().init();
                }
            }
        }
    }

    
}
