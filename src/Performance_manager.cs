/*
 * Manages graphics settings. On Start it loads saved values into the sliders and applies the saved
 * quality preset to the terrain and both cameras. The preset buttons only move the sliders, and
 * set_settings saves the slider values and applies them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Performance_manager : MonoBehaviour {
    public Terrain terrain;

    public Camera_Manager Camera_Manager;

    public Slider Silder_destnity;
    public Slider Silder_renderdist;
    public Slider Silder_viewdist;
    public Slider Silder_res;

    int quliaty_mode;
    // Start is called before the first frame update
    void Start () {

        load_graphic_settings ();
        Debug.Log (QualitySettings.currentLevel);
    }

    public  void load_graphic_settings () {

        // When nothing has been saved, density is 33, view distance 50, render distance 0 and mode
        // 0.
        float density = PlayerPrefs.GetFloat ("density", 33f);
        float viewdist = PlayerPrefs.GetFloat ("viewdist", 50f);
        float renderdist = PlayerPrefs.GetFloat ("renderdist", 0);
        quliaty_mode=PlayerPrefs.GetInt ("quality_mode", 0);
        float shadow = PlayerPrefs.GetFloat ("shadow", 0);

        Silder_viewdist.value = viewdist;
        Silder_renderdist.value = renderdist;
        Silder_destnity.value = density;

        if (Silder_res != null)
            Silder_res.value = shadow;

        // Passing false applies the preset's fixed values to the terrain and cameras, while the
        // sliders keep the saved values loaded above.
        set_quality_mode(false);



    }

    /// <summary>
    /// Modes 0 to 3 map to four presets, and any other value changes nothing. For example, mode 2
    /// gives basemap 90, billboard 50, far clip 120, tree distance 60 and quality level 0.
    /// </summary>
    private void set_quality_mode(bool onlyslider){
        if(this.quliaty_mode==0)
        set_terrain_parameters(0f, 33,50,1,true,33f,0, onlyslider);

         if(this.quliaty_mode==1)
         set_terrain_parameters(33, 33,100,1,true,60f,0, onlyslider);

        if(this.quliaty_mode==2)
        set_terrain_parameters(90f, 50f,120f,1,true,60f,0, onlyslider);

        if(this.quliaty_mode==3)
         set_terrain_parameters(100f, 100f,200f,1,true,100,5, onlyslider);

       


    }

    /// <summary>
    /// With sliders set to true, only the sliders are written. With false, the terrain and the far
    /// clip of camera1 and camera2 are changed, but only when both terrain and Camera_Manager are
    /// set.
    /// </summary>
    private void set_terrain_parameters (float basemap_dist, float billboard_start, float view_dist, float resolution_scale, bool drawtrees, float treedistance, int qualiyt_level, bool sliders) {

        if (sliders) {
            Silder_viewdist.value = view_dist;
            Silder_renderdist.value = basemap_dist;
            Silder_destnity.value = billboard_start;
            if (Silder_res != null) {
                Silder_res.value = qualiyt_level;
            }
        } else {

            if (terrain != null && Camera_Manager != null) {
                terrain.basemapDistance = basemap_dist;
                terrain.treeBillboardDistance = billboard_start;
                terrain.drawTreesAndFoliage = drawtrees;
                terrain.treeDistance = treedistance;

                Camera_Manager.camera1.GetComponent<Camera> ().farClipPlane = view_dist;
                Camera_Manager.camera2.GetComponent<Camera> ().farClipPlane = view_dist;
                // The quality level is only switched when it differs from the current one.
                if (QualitySettings.GetQualityLevel () != qualiyt_level)
                    QualitySettings.SetQualityLevel (qualiyt_level);
            }


        }

    }

    public void set_settings () {

        float view_dist = Silder_viewdist.value;
        float basemap_dist = Silder_renderdist.value;
        float billboard_start = Silder_destnity.value;
        // Silder_res is optional, as in loading; without it the quality level stays as it is.
        float quality_level = Silder_res != null ? Silder_res.value : QualitySettings.GetQualityLevel ();

        PlayerPrefs.SetFloat ("density", billboard_start);
        PlayerPrefs.SetFloat ("viewdist", view_dist);
        PlayerPrefs.SetFloat ("renderdist", basemap_dist);
        // The key quality stores the level in effect before applying, while the slider value goes
        // under shadow, which is the key that loading reads back.
        PlayerPrefs.SetInt ("quality", QualitySettings.GetQualityLevel ());
        PlayerPrefs.SetFloat ("shadow",  quality_level);
        PlayerPrefs.SetInt ("quality_mode", this.quliaty_mode);
        PlayerPrefs.Save ();
        // Without a terrain the preferences are still saved, but nothing is applied until the next
        // load.
        if (terrain != null)
            set_terrain_parameters (basemap_dist, billboard_start, view_dist, quliaty_mode, true, terrain.treeDistance, (int) quality_level, false);
    }


    public void quality_low() {

        // The preset buttons set the mode and the sliders only; the mode is saved and applied once
        // set_settings runs.
        this.quliaty_mode=0;
        set_quality_mode(true);

    }

   public void quality_medium() {

        this.quliaty_mode=1;
        set_quality_mode(true);

    }

    public void quality_high() {
          this.quliaty_mode=2;
          set_quality_mode(true);

    }

     public void quality_ultra() {
          this.quliaty_mode=3;
          set_quality_mode(true);

    }
}
