/// <summary>
/// Holds the string identifiers for achievements and two leaderboards as constants, so code can
/// refer to an identifier by name rather than by literal. The class is static and has no state or
/// methods. Because the members are const, their values are copied into each calling assembly at
/// compile time, so changing a value requires rebuilding those assemblies. Names with the
/// leaderboard_ prefix mark leaderboards and the rest mark achievements; both kinds share one flat
/// set of names, so a new constant needs a name unique across both.
/// </summary>
public static class GPGSIds
{
	public const string achievement_big_coins_for_big_prizes = "YOUR_ACHIEVEMENT_BIG_COINS_FOR_BIG_PRIZES_ID";
	public const string leaderboard_hoop_hero = "YOUR_LEADERBOARD_HOOP_HERO_ID";
	public const string achievement_secret_message = "YOUR_ACHIEVEMENT_SECRET_MESSAGE_ID";
	public const string achievement_prize_hobbyist = "YOUR_ACHIEVEMENT_PRIZE_HOBBYIST_ID";
	public const string achievement_on_the_advantage = "YOUR_ACHIEVEMENT_ON_THE_ADVANTAGE_ID";
	public const string achievement_caught_on_tape = "YOUR_ACHIEVEMENT_CAUGHT_ON_TAPE_ID";
	public const string achievement_no_escaping = "YOUR_ACHIEVEMENT_NO_ESCAPING_ID";
	public const string achievement_coin_hoarder = "YOUR_ACHIEVEMENT_COIN_HOARDER_ID";
	public const string leaderboard_alien_whacker = "YOUR_LEADERBOARD_ALIEN_WHACKER_ID";
	public const string achievement_game_point_advantage = "YOUR_ACHIEVEMENT_GAME_POINT_ADVANTAGE_ID";
	public const string achievement_coin_millionaire = "YOUR_ACHIEVEMENT_COIN_MILLIONAIRE_ID";
	public const string achievement_it_has_been_chosen = "YOUR_ACHIEVEMENT_IT_HAS_BEEN_CHOSEN_ID";
	public const string achievement_the_real_mvp = "YOUR_ACHIEVEMENT_THE_REAL_MVP_ID";
	public const string achievement_arcade_roamer = "YOUR_ACHIEVEMENT_ARCADE_ROAMER_ID";
	public const string achievement_coin_muncher = "YOUR_ACHIEVEMENT_COIN_MUNCHER_ID";
	public const string achievement_treat_yourself = "YOUR_ACHIEVEMENT_TREAT_YOURSELF_ID";
	public const string achievement_prize_grabber = "YOUR_ACHIEVEMENT_PRIZE_GRABBER_ID";
	public const string achievement_livin_the_dream = "YOUR_ACHIEVEMENT_LIVIN_THE_DREAM_ID";
	public const string achievement_gimme_gimme = "YOUR_ACHIEVEMENT_GIMME_GIMME_ID";
	public const string achievement_get_dunked = "YOUR_ACHIEVEMENT_GET_DUNKED_ID";
	public const string achievement_on_a_roll = "YOUR_ACHIEVEMENT_ON_A_ROLL_ID";
	public const string achievement_overpowered = "YOUR_ACHIEVEMENT_OVERPOWERED_ID";
	public const string achievement_just_a_little_boost = "YOUR_ACHIEVEMENT_JUST_A_LITTLE_BOOST_ID";
	public const string achievement_one_with_the_claw = "YOUR_ACHIEVEMENT_ONE_WITH_THE_CLAW_ID";
	public const string achievement_the_predator = "YOUR_ACHIEVEMENT_THE_PREDATOR_ID";
	public const string achievement_catched_em_all = "YOUR_ACHIEVEMENT_CATCHED_EM_ALL_ID";
	public const string achievement_all_shelved_up = "YOUR_ACHIEVEMENT_ALL_SHELVED_UP_ID";
	public const string achievement_alien_intolerant = "YOUR_ACHIEVEMENT_ALIEN_INTOLERANT_ID";
	public const string achievement_around_the_clock = "YOUR_ACHIEVEMENT_AROUND_THE_CLOCK_ID";
	public const string achievement_out_of_this_world_reflexes = "YOUR_ACHIEVEMENT_OUT_OF_THIS_WORLD_REFLEXES_ID";
	public const string achievement_he_shoots_he_scores = "YOUR_ACHIEVEMENT_HE_SHOOTS_HE_SCORES_ID";
	public const string achievement_they_see_me_rolling = "YOUR_ACHIEVEMENT_THEY_SEE_ME_ROLLING_ID";
	public const string achievement_maximum_power = "YOUR_ACHIEVEMENT_MAXIMUM_POWER_ID";
	public const string achievement_sticky_claws = "YOUR_ACHIEVEMENT_STICKY_CLAWS_ID";
	public const string achievement_up_and_loaded = "YOUR_ACHIEVEMENT_UP_AND_LOADED_ID";
	public const string achievement_clawnnoisseur = "YOUR_ACHIEVEMENT_CLAWNNOISSEUR_ID";
	public const string achievement_jackpot = "YOUR_ACHIEVEMENT_JACKPOT_ID";
	public const string achievement_space_rock_collector = "YOUR_ACHIEVEMENT_SPACE_ROCK_COLLECTOR_ID";
}
