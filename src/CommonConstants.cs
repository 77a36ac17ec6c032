/// <summary>
/// Gathers the game's fixed settings in one place as constants and two static arrays: service keys
/// and endpoints, level tables, achievement keys, section ids, starting and wear values for the
/// character's needs, shop action strings, room and animation names, reward amounts, audio resource
/// paths and outbound links. Only the two level tables can change at runtime. ShopProxy matches
/// item actions against the shop strings and pays the buy-item reward from here. The audio paths
/// take the form that SoundManager passes to Resources loads.
/// </summary>
public class CommonConstants {

	/// <summary>
	/// Keys and base endpoints for remote services. Both base URLs below end with a slash, so a
	/// caller can append a path directly.
	/// </summary>
	public const string PARSE_REST_KEY = "YOUR_PARSE_REST_KEY";
	public const string PARSE_API_KEY = "YOUR_PARSE_API_KEY";
	public const string PARSE_CLIENT_KEY = "YOUR_PARSE_CLIENT_KEY";
	public const string PARSE_URL = "https://api.parse.com/1/";
	public const string GOOGLE_SENDER_ID = "YOUR_GOOGLE_SENDER_ID";
	public const string URL_PUSH_API = "http://studio.example/push/beepbeep/api/";

	/// <summary>
	/// Holds ten ascending values, the same count as USER_LEVEL_MAX and as the coins table below,
	/// so an index that is valid in one table is valid in the other. These arrays are static and
	/// not readonly, so any code can change their entries at runtime, unlike the const fields.
	/// </summary>
	public static int[] USER_LEVELS_VPPS_RANGE = {
		0,600, 2000, 4000, 7000, 10000, 12000, 14000, 16000, 20000 
	};
	/// <summary>
	/// After the leading 0, each value rises by 50, from 150 at index 1 to 550 at index 9.
	/// </summary>
	public static int[] USER_LEVELS_COINS_WHEN_UPLOAD_LEVEL = {
		0,150, 200, 250, 300, 350, 400, 450, 500, 550 
	};
	
	/// <summary>
	/// Achievement keys are plain strings. Each value is distinct, so any two keys can be told
	/// apart in a string comparison.
	/// </summary>
	public const string ARCHIEVEMENT_GAME_MAP = "ArchievementGameMap";
	public const string ARCHIEVEMENT_GAME_AIRPLANE = "ArchievementGameAirplane";
	public const string ARCHIEVEMENT_GAME_DIANAS = "ArchievementGameDianas";
	public const string ARCHIEVEMENT_GAME_PUZZLE = "ArchievementGamePuzzle";
	public const string ARCHIEVEMENT_GAME_PIEZAS = "ArchievementGamePiezas";
	public const string ARCHIEVEMENT_GAME_TREN = "ArchievementGameTren";
	public const string ARCHIEVEMENT_GAME_PAREJAS = "ArchievementGameParejas";
	public const string ARCHIEVEMENT_GAME_LAVADO = "ArchievementGameLavado";
	public const string ARCHIEVEMENT_GAME_INCENDIO = "ArchievementGameIncendio";
	public const string ARCHIEVEMENT_GAME_2 = "ArchievementGame2";
	public const string ARCHIEVEMENT_GAME_3 = "ArchievementGame3";	
	public const string ARCHIEVEMENT_GET_STARS = "ArchievementGetStars";
	public const string ARCHIEVEMENT_GET_KMS = "ArchievementGetKMS";

	public const string ARCHIEVEMENT_NOT_HIT = "ArchievementNotHit";
	public const string ARCHIEVEMENT_MOTO = "ArchievementMoto";


	public const float LOGOS_PRELOAD_DURATION_IN_SECONDS = 2f;
	
	/// <summary>
	/// Section ids run from 0 to 9 with no gaps or repeats, so each section is a distinct int. A
	/// new section would take the next free number, 10.
	/// </summary>
	public const int SECTION_INIT_LOGOS = 0;
	public const int SECTION_PRELOAD = 1;
	public const int SECTION_BASE = 2;

	public const int SECTION_HOME_GAMES = 3;

	/// <summary>
	/// The memory and puzzle games take three consecutive ids each: 4 to 6 and 7 to 9. Level n of a
	/// game is its level-1 id plus n minus 1; for example, puzzle level 3 is 7 + 2 = 9.
	/// </summary>
	public const int SECTION_GAME_MEMORY_PLAY_LEVEL_1 = 4;
	public const int SECTION_GAME_MEMORY_PLAY_LEVEL_2 = 5;
	public const int SECTION_GAME_MEMORY_PLAY_LEVEL_3 = 6;
	public const int SECTION_GAME_PUZZLE_PLAY_LEVEL_1 = 7;
	public const int SECTION_GAME_PUZZLE_PLAY_LEVEL_2 = 8;
	public const int SECTION_GAME_PUZZLE_PLAY_LEVEL_3 = 9;

	/// <summary>
	/// All five needs start at 100, the same scale that the wear and recovery rates below act on.
	/// </summary>
	public const float START_PERCENTAGE_MUSIC = 100;
	public const float START_PERCENTAGE_HAPPY = 100;
	public const float START_PERCENTAGE_SHOWER = 100;
	public const float START_PERCENTAGE_HUNGRY = 100;
	public const float START_PERCENTAGE_SLEEP = 100;


	/// <summary>
	/// A new user starts with 300 coins, 1 VPP and level 1. With a maximum level of 10, there are
	/// ten levels, matching the ten entries in each level table.
	/// </summary>
	public const int START_COINS = 300;
	public const int START_VPPS = 1;
	public const int START_LEVEL = 1;

	public const int USER_LEVEL_MAX = 10;

	/// <summary>
	/// Loss per second for each need. At 0.09, a need starting at 100 reaches 0 after about 1111
	/// seconds; at 0.06, after about 1667; at 0.03, after about 3333.
	/// </summary>
	public const float FORCE_WEAR_MUSIC_BY_SECOND = 0.09f;
	public const float FORCE_WEAR_HAPPY_BY_SECOND = 0.06f;
	public const float FORCE_WEAR_SHOWER_BY_SECOND = 0.03f;
	public const float FORCE_WEAR_HUNGRY_BY_SECOND = 0.09f;
	public const float FORCE_WEAR_SLEEP_BY_SECOND = 0.06f;

	/// <summary>
	/// These rates carry an FPS suffix rather than the per-second one above, so how much they
	/// change a need each second depends on how often the calling code applies them.
	/// </summary>
	public const float FORCE_UP_SLEEPING_BY_FPS = 0.1f;
	public const float FORCE_UP_DANCING_BY_FPS = 0.04f;
	public const float FORCE_DOWN_SHOWER_WHEN_PLAY_BY_FPS = 0.01f;
	public const float FORCE_UP_LAUGHT_BY_FPS = 0.02f;
	public const float FORCE_UP_SHOWER_BY_FPS = 0.1f;

	/// <summary>
	/// Idle states run from 0, good, to 3, very bad. The default of 1 has the same value as the
	/// medium state.
	/// </summary>
	public const int CHARACTER_STATE_IDLE_GOOD = 0;
	public const int CHARACTER_STATE_IDLE_MED = 1;
	public const int CHARACTER_STATE_IDLE_BAD = 2;
	public const int CHARACTER_STATE_IDLE_VERY_BAD = 3;
	public const int CHARACTER_STATE_DEFAULT = 1;

	public const int CHARACTER_DELAY_AUTOSAVE_IN_SECONDS = 25;

	public const int CHARACTER_DELAY_STATE_TEST_IN_SECONDS = 3;

	//CONSTANTS GAMES PLAYS

	public const string kUserGameMemory = "kUserGameMemory";
	public const string kUserGamePuzzle = "kUserGamePuzzle";
	
	//CONSTANTS SHOP
	public const string kActionItemShopMusic = "music";
	/// <summary>
	/// The shop action strings are the case labels that ShopProxy.buyItemVO switches on. An item
	/// whose action matches none of them gets no inventory entry, but buying it still costs coins
	/// and grants VPPs.
	/// </summary>
	public const string kActionItemShopDance = "dance";
	public const string kActionItemShopToy = "toy";
	public const string kActionItemShopSpecial = "special";
	public const string kActionItemShopFood = "food";
	public const string kActionItemShopShower = "shower";
	
	//CONSTANTS ROOMS
	public const string kRoomNameMusic = "music";
	public const string kRoomNameHappy = "happy";
	public const string kRoomNameShower = "shower";
	public const string kRoomNameHungry = "hungry";
	public const string kRoomNameSleep = "sleep";
	
	//CONSTANTS ANIMATIONS
	public const string kAnimationIdleGood = "bip_idle_good";
	/// <summary>
	/// Animations are named by clip string. The medium idle value is the same string as the good
	/// one.
	/// </summary>
	public const string kAnimationIdleMed = "bip_idle_good";
	public const string kAnimationIdleBad = "bip_idle_bad";
	public const string kAnimationIdleVeryBad = "bip_idle_very_bad";
	public const string kAnimationShowerBad = "bip_shower_bad";
	public const string kAnimationHungryBad = "bip_hungry_bad";
	public const string kAnimationSleepBad = "bip_sleep_bad";
	public const string kAnimationGenericNegative = "bip_generic_negative";
	public const string kAnimationGenericNegativeExtended = "bip_generic_negative_extended";
	public const string kAnimationShowerBadNegative = "bip_shower_bad_negative";
	public const string kAnimationDance1 = "bip_dance_1";
	public const string kAnimationDance2 = "bip_dance_2";
	public const string kAnimationDance8 = "bip_dance_8";
	public const string kAnimationSitDown = "bip_sitdown";
	public const string kAnimationSitUp = "bip_situp";
	public const string kAnimationSitDownIdle = "bip_sitdown_idle";
	public const string kAnimationSitDownPlay = "bip_sitdown_play";
	public const string kAnimationSeeFood = "bip_seefood";
	public const string kAnimationEatNormal = "bip_eatnormal";
	public const string kAnimationEatSpecial = "bip_eatspecial";
	public const string kAnimationGotoBed = "bip_gotobed";
	public const string kAnimationOutBed = "bip_outbed";
	public const string kAnimationSleeping = "bip_sleep";
	public const string kAnimationShower = "bip_shower";
	public const string kAnimationLaught = "bip_laught";


	//CONSTANTS GUI
	public const int kVPPsDefaultToDance = 20;
	/// <summary>
	/// Rewards per action: a full shower or full sleep gives 100, five times the 20 for dancing,
	/// music or play. A special meal gives 300, fifteen times a normal one.
	/// </summary>
	public const int kVPPsDefaultToMusic = 20;
	public const int kVPPsDefaultToPlay = 20;
	public const int kVPPsDefaultToShowerFull = 100;
	public const int kVPPsDefaultToSleepFull = 100;

	public const int kVPPsDefaultToEatSpecial = 300;
	public const int kVPPsDefaultToEatFood = 20;

	/// <summary>
	/// ShopProxy.buyItemVO adds this 50 on every purchase.
	/// </summary>
	public const int kVPPsDefaultToBuyItem = 50;
	public const int kVPPsDefaultToOpenApp = 20;
	
	//AUDIO CONSTANTS
	
	public const string kAudioSRCSubmarine			=		"audios/song_submarine";	
	/// <summary>
	/// Audio paths are relative to a Resources folder and carry no file extension, which is the
	/// form SoundManager passes to Resources.LoadAsync.
	/// </summary>
	public const string kAudioSRCPark				=		"audios/song_park";		
	public const string kAudioSRCPlaying			=		"audios/song_playing";	
	public const string kAudioSRCSleeping			=		"audios/song_sleeping";		
			
	public const string kAudioSRCAllegre1			=		"audios/song_alegre_1";
	public const string kAudioSRCAllegre2			=		"audios/song_alegre_2";
	public const string kAudioSRCAllegre3			=		"audios/song_alegre_3";
	public const string kAudioSRCAllegre4			=		"audios/song_alegre_4";
	
	public const string kAudioSRCNeutre1			=		"audios/song_neutro_1";
	public const string kAudioSRCNeutre2			=		"audios/song_neutro_2";
	public const string kAudioSRCNeutre3			=		"audios/song_neutro_3";
	public const string kAudioSRCNeutre4			=		"audios/song_neutro_4";
	public const string kAudioSRCNeutre5			=		"audios/song_neutro_5";
	public const string kAudioSRCNeutre6			=		"audios/song_neutro_6";
	
	public const string kAudioSRCLevelUP			=		"audios/song_level_up";
	public const string kAudioSRCShowing			=		"audios/song_shower";
	
	public const string kAudioSRCEatNormal			=		"audios/bip_eat_normal";
	public const string kAudioSRCEatSpecial			=		"audios/bip_eat_super";

	public const string URL_SUSCRIBE = "http://www.google.com";
	public const string URL_RATE_ANDROID = "market://details?id="+"com.example.beepbeep";
	public const string URL_RATE_IOS = "https://itunes.apple.com/us/app/example-app/id000000000?l=es&ls=1&mt=8"; 
	public const string URL_YOUTUBE = "https://www.youtube.com/user/ExampleToysChannel";

	public const string URL_FACBEOOK_SPANISH = "https://www.facebook.com/ExampleToys";
	public const string URL_FACBEOOK_ITALIAN = "https://www.facebook.com/ExampleToysItalia?fref=ts";
	public const string URL_FACBEOOK_PORTUGUESE = "https://www.facebook.com/ExampleToysPortugal?fref=ts";
	public const string URL_FACBEOOK_RUSSIAN = "https://www.facebook.com/ExampleToysRussia?fref=ts";
	public const string URL_FACBEOOK_ENGLISH = "https://www.facebook.com/pages/ExampleToys-Ireland/000000000000000?fref=ts";
	public const string URL_FACBEOOK_GERMAN = "https://www.facebook.com/ExampleToysDE?fref=ts";
	public const string URL_FACBEOOK_DUTCH = "https://www.facebook.com/ExampleToysNederland?fref=ts";
	public const string URL_TWITTER = "https://twitter.com/ExampleToys";
	public const string URL_DEVELOPERS = "http://developer.example/";
	
	/// <summary>
	/// Analytics game and secret keys, held as string constants like the service keys above.
	/// </summary>
	public const string GAME_ANALYTICS_GAME_KEY = "YOUR_GAME_ANALYTICS_GAME_KEY";
	public const string GAME_ANALYTICS_SECRET_KEY = "YOUR_GAME_ANALYTICS_SECRET_KEY";

}
