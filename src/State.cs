namespace Game
{
    /// <summary>
    /// Task codes of the ant state machine. Ant_Brain queues them in state_list and runs the one in
    /// state; Player_Brain shows 1, 2 and 15 as status texts, and 18 is the resting state.
    /// </summary>
    public static class State
    {
        public const int stop = 0;
        public const int wander = 1;
        public const int navigate_to_place = 2;
        public const int navigate_to_living_object = 3;
        public const int eat = 4;
        public const int attack_enemy = 5;
        public const int dig = 6;
        public const int take_food_piece = 7;
        public const int release = 8;
        public const int go_home = 9;
        public const int look_at_something = 10;
        public const int start_pheromon = 11;
        public const int stop_pheromon = 12;
        public const int feed = 13;
        public const int idle = 14;
        public const int walk_around = 15;
        public const int cary = 16;
        public const int charge = 17;
        public const int sleep = 18;
        public const int turn_to = 19;
        public const int give_food = 20;
        public const int grab = 21;
        public const int lay_egg = 22;
        public const int grab_mandibule = 23;
    }
}
