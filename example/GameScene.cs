// Temporary placeholder until the game scene (scenes 1..N) lands; it will be overwritten.
public static partial class Scenes
{
    static void BuildGame(int species) { }
}
