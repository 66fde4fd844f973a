/// <summary>
/// Caste and behaviour codes that Ant_Behaviour compares with an ant's caste and state.
/// </summary>
public static class AntData
{
    public static class CASTE
    {
        // Nest workers; foragers (scouts) are caste 0.
        public const int worker = 1;
    }

    public static class AI_STATE
    {
        // A resting ant, which may be called away to carry dirt.
        public const int grooming = Game.State.sleep;
    }
}
