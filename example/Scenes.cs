using UnityEngine;

/// <summary>The host's scene table: layer names and the code that builds each build index.</summary>
public static partial class Scenes
{
    /// <summary>Species shown by the menu's Ant_Selector; species i plays in scene i + 1.</summary>
    public static readonly string[] Species = { "Black garden ant", "Red wood ant", "Leafcutter ant" };

    public static void Register()
    {
        string[] layers = new string[32];
        layers[0] = "Default"; layers[1] = "TransparentFX"; layers[2] = "Ignore Raycast";
        layers[4] = "Water"; layers[5] = "UI"; layers[8] = "pheromon"; layers[9] = "nest";
        layers[10] = "builder"; layers[11] = "bottom"; layers[12] = "ants";
        Host.LayerNames = layers;

        Host.RegisterScene(0, BuildMenu);
        for (int i = 1; i <= Species.Length; i++)
        {
            int species = i - 1;
            Host.RegisterScene(i, () => BuildGame(species));
        }
    }
}
