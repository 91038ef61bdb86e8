// The game's generated localization terms (I2 Localization's ScriptLocalization), each read from the language file.
namespace I2.Loc
{
    /// <summary>
    /// Each term is a static string property in a nested class named after the term's category,
    /// with the slashes turned into underscores. So Screens_Popup holds the terms under
    /// Screens/Popup/, and Game_Feed_EventStrings holds those under Game/Feed/EventStrings/.
    /// </summary>
    public static class ScriptLocalization
    {
        /// <summary>
        /// Looks up one term by its full key. Every property below comes through here, so its text
        /// is fetched again on each read rather than cached.
        /// </summary>
        public static string Get(string Term)
        {
            // The key is passed as written, so the compiler checks the property names callers use
            // but not the key strings inside the properties.
            return LocalizationManager.GetTermTranslation(Term);
        }

        /// <summary>
        /// Hands overrideLanguage to LocalizationManager along with the term, for text wanted in a
        /// language the caller chooses.
        /// </summary>
        public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreRTLnumbers, bool applyParameters, UnityEngine.GameObject localParametersRoot, string overrideLanguage)
        {
            return LocalizationManager.GetTermTranslation(Term, overrideLanguage);
        }

        /// <summary>
        /// The keys start with ErrorMessages/ alone. As everywhere in this class, the property name
        /// is the key's last segment.
        /// </summary>
        public static class ErrorMessages
        {
            /// <summary>
            /// Renaming the property leaves the lookup unchanged. Changing the string makes it ask
            /// for a different term.
            /// </summary>
            public static string BundlesLoadFailed { get { return Get("ErrorMessages/BundlesLoadFailed"); } }
        }

        /// <summary>
        /// These are terms under Game/Common/. The property names copy each key's last segment with
        /// its case: capitals for Free or Unknown, lower case for availableIn or none.
        /// </summary>
        public static class Game_Common
        {
            public static string Free { get { return Get("Game/Common/Free"); } }
            public static string GooglePlay { get { return Get("Game/Common/GooglePlay"); } }
            public static string Processing { get { return Get("Game/Common/Processing"); } }
            public static string Unknown { get { return Get("Game/Common/Unknown"); } }
            public static string availableIn { get { return Get("Game/Common/availableIn"); } }
            public static string completed { get { return Get("Game/Common/completed"); } }
            public static string none { get { return Get("Game/Common/none"); } }
            public static string off { get { return Get("Game/Common/off"); } }
            public static string on { get { return Get("Game/Common/on"); } }
            public static string readyToCollect { get { return Get("Game/Common/readyToCollect"); } }
            /// <summary>
            /// This underscore is part of the term's own name, not a folder separator, unlike the
            /// underscores in the class names.
            /// </summary>
            public static string region_global { get { return Get("Game/Common/region_global"); } }
        }

        /// <summary>
        /// These are terms under Game/Connection/. gpSignin keeps its lower-case start because the
        /// property copies the key's last segment.
        /// </summary>
        public static class Game_Connection
        {
            public static string Connected { get { return Get("Game/Connection/Connected"); } }
            public static string Disconnected { get { return Get("Game/Connection/Disconnected"); } }
            public static string MasterFail { get { return Get("Game/Connection/MasterFail"); } }
            public static string gpSignin { get { return Get("Game/Connection/gpSignin"); } }
        }

        /// <summary>
        /// The deepest category here has three segments, so the two underscores in the class name
        /// map to Game/Feed/EventStrings/.
        /// </summary>
        public static class Game_Feed_EventStrings
        {
            public static string FightStartsNow { get { return Get("Game/Feed/EventStrings/FightStartsNow"); } }
            public static string TournamentAdvanceBracket { get { return Get("Game/Feed/EventStrings/TournamentAdvanceBracket"); } }
            public static string TournamentFightStart { get { return Get("Game/Feed/EventStrings/TournamentFightStart"); } }
            /// <summary>
            /// The default, gold and silver results are separate terms, and picking among them is
            /// left to the caller.
            /// </summary>
            public static string TournamentResultDefault { get { return Get("Game/Feed/EventStrings/TournamentResultDefault"); } }
            public static string TournamentResultGold { get { return Get("Game/Feed/EventStrings/TournamentResultGold"); } }
            public static string TournamentResultSilver { get { return Get("Game/Feed/EventStrings/TournamentResultSilver"); } }
        }

        /// <summary>
        /// Properties take no arguments, so any value to be fitted into one of these texts has to
        /// be put in by the code that reads it.
        /// </summary>
        public static class Game_Fight
        {
            public static string CantFetch { get { return Get("Game/Fight/CantFetch"); } }
            public static string round { get { return Get("Game/Fight/round"); } }
            public static string winBy { get { return Get("Game/Fight/winBy"); } }
        }

        /// <summary>
        /// Two terms under Game/Fighter/: one for the end of resting and one for the end of
        /// training.
        /// </summary>
        public static class Game_Fighter
        {
            public static string completedResting { get { return Get("Game/Fighter/completedResting"); } }
            public static string completedTraining { get { return Get("Game/Fighter/completedTraining"); } }
        }

        /// <summary>
        /// One term under Game/Item/. Item names are not kept here, since gym items take theirs
        /// from storage data.
        /// </summary>
        public static class Game_Item
        {
            public static string notAvailable { get { return Get("Game/Item/notAvailable"); } }
        }

        /// <summary>
        /// youBought and youRecruited sit under Game/Popup/, a different category from the
        /// Screens_Popup class further down, so the two classes are not interchangeable.
        /// </summary>
        public static class Game_Popup
        {
            public static string youBought { get { return Get("Game/Popup/youBought"); } }
            public static string youRecruited { get { return Get("Game/Popup/youRecruited"); } }
        }

        /// <summary>
        /// These are terms under Screens/Highscore/. The string returned is a plain value, so a
        /// label set from one of these keeps that text until it is set again.
        /// </summary>
        public static class Screens_Highscore
        {
            public static string anyGender { get { return Get("Screens/Highscore/anyGender"); } }
            public static string anyWeight { get { return Get("Screens/Highscore/anyWeight"); } }
            public static string topFighter { get { return Get("Screens/Highscore/topFighter"); } }
            public static string topManager { get { return Get("Screens/Highscore/topManager"); } }
        }

        /// <summary>
        /// The largest category, keyed under Screens/Popup/. The part before each underscore
        /// (common, fight, friends, game) is part of the term name, so all of them share this one
        /// class.
        /// </summary>
        public static class Screens_Popup
        {
            public static string common_cancel { get { return Get("Screens/Popup/common_cancel"); } }
            public static string common_no { get { return Get("Screens/Popup/common_no"); } }
            public static string common_noCash { get { return Get("Screens/Popup/common_noCash"); } }
            public static string common_ok { get { return Get("Screens/Popup/common_ok"); } }
            public static string common_yes { get { return Get("Screens/Popup/common_yes"); } }
            public static string featureNotAvailable { get { return Get("Screens/Popup/featureNotAvailable"); } }
            public static string fight_changeOpponentNoCash { get { return Get("Screens/Popup/fight_changeOpponentNoCash"); } }
            public static string fight_lookingForOpponents { get { return Get("Screens/Popup/fight_lookingForOpponents"); } }
            public static string fight_stopWatching { get { return Get("Screens/Popup/fight_stopWatching"); } }
            public static string fighter_recruitConfirm { get { return Get("Screens/Popup/fighter_recruitConfirm"); } }
            public static string fighters_occupiedTraining { get { return Get("Screens/Popup/fighters_occupiedTraining"); } }
            public static string fighters_recoverConfirm { get { return Get("Screens/Popup/fighters_recoverConfirm"); } }
            public static string fighters_recruitSucceed { get { return Get("Screens/Popup/fighters_recruitSucceed"); } }
            public static string friends_FBInviteSuggest { get { return Get("Screens/Popup/friends_FBInviteSuggest"); } }
            public static string friends_noFighters { get { return Get("Screens/Popup/friends_noFighters"); } }
            public static string friends_requestSent { get { return Get("Screens/Popup/friends_requestSent"); } }
            public static string game_error { get { return Get("Screens/Popup/game_error"); } }
            public static string game_errorRetry { get { return Get("Screens/Popup/game_errorRetry"); } }
            public static string game_fbConnectFail { get { return Get("Screens/Popup/game_fbConnectFail"); } }
            public static string game_fightError { get { return Get("Screens/Popup/game_fightError"); } }
            public static string game_loading { get { return Get("Screens/Popup/game_loading"); } }
            public static string game_logoutError { get { return Get("Screens/Popup/game_logoutError"); } }
            public static string game_noMatchKeyphrase { get { return Get("Screens/Popup/game_noMatchKeyphrase"); } }
            public static string game_reloadConfirm { get { return Get("Screens/Popup/game_reloadConfirm"); } }
            public static string purchase_succeed { get { return Get("Screens/Popup/purchase_succeed"); } }
            public static string reward_cantClaim { get { return Get("Screens/Popup/reward_cantClaim"); } }
            public static string secureWord { get { return Get("Screens/Popup/secureWord"); } }
        }

        /// <summary>
        /// A class holding a single term still follows the pattern, so a new term in this category
        /// is simply one more property here.
        /// </summary>
        public static class Screens_Settings
        {
            public static string authNotAvailable { get { return Get("Screens/Settings/authNotAvailable"); } }
        }

        /// <summary>
        /// Keyed under Screens/Splash/. The string in each getter must match the stored term
        /// exactly, while the property name only has to stay in step with its callers.
        /// </summary>
        public static class Screens_Splash
        {
            public static string checking_bundles { get { return Get("Screens/Splash/checking_bundles"); } }
            public static string checking_server { get { return Get("Screens/Splash/checking_server"); } }
            public static string connecting_master_server { get { return Get("Screens/Splash/connecting_master_server"); } }
            public static string connecting_server { get { return Get("Screens/Splash/connecting_server"); } }
            public static string loading_bundlesComplete { get { return Get("Screens/Splash/loading_bundlesComplete"); } }
            public static string loading_bundlesProgress { get { return Get("Screens/Splash/loading_bundlesProgress"); } }
            public static string loading_gamedata { get { return Get("Screens/Splash/loading_gamedata"); } }
            /// <summary>
            /// loading_gym and loading_gymScene are distinct keys for distinct texts, despite the
            /// shared start.
            /// </summary>
            public static string loading_gym { get { return Get("Screens/Splash/loading_gym"); } }
            public static string loading_gymScene { get { return Get("Screens/Splash/loading_gymScene"); } }
            public static string loading_storage { get { return Get("Screens/Splash/loading_storage"); } }
            public static string loading_user { get { return Get("Screens/Splash/loading_user"); } }
            public static string loginning { get { return Get("Screens/Splash/loginning"); } }
            public static string prepearing_gym { get { return Get("Screens/Splash/prepearing_gym"); } }
            public static string splash_tip { get { return Get("Screens/Splash/splash_tip"); } }
        }

        /// <summary>
        /// Screen titles under Screens/Titles/. TopPoints and TopPrestige begin with capitals and
        /// the rest begin in lower case, each copying its key.
        /// </summary>
        public static class Screens_Titles
        {
            public static string TopPoints { get { return Get("Screens/Titles/TopPoints"); } }
            public static string TopPrestige { get { return Get("Screens/Titles/TopPrestige"); } }
            public static string bestFighter { get { return Get("Screens/Titles/bestFighter"); } }
            public static string chat { get { return Get("Screens/Titles/chat"); } }
            public static string coaches { get { return Get("Screens/Titles/coaches"); } }
            public static string communityNews { get { return Get("Screens/Titles/communityNews"); } }
            public static string difficultySelect { get { return Get("Screens/Titles/difficultySelect"); } }
            public static string fighterSelect { get { return Get("Screens/Titles/fighterSelect"); } }
            public static string friendFighterSelect { get { return Get("Screens/Titles/friendFighterSelect"); } }
            public static string friendlyFight { get { return Get("Screens/Titles/friendlyFight"); } }
            public static string friends { get { return Get("Screens/Titles/friends"); } }
            public static string highScore { get { return Get("Screens/Titles/highScore"); } }
            public static string history { get { return Get("Screens/Titles/history"); } }
            public static string information { get { return Get("Screens/Titles/information"); } }
            public static string manager { get { return Get("Screens/Titles/manager"); } }
            public static string opponentFound { get { return Get("Screens/Titles/opponentFound"); } }
            public static string quest { get { return Get("Screens/Titles/quest"); } }
            public static string roster { get { return Get("Screens/Titles/roster"); } }
            public static string settings { get { return Get("Screens/Titles/settings"); } }
            public static string social { get { return Get("Screens/Titles/social"); } }
            public static string staffOverview { get { return Get("Screens/Titles/staffOverview"); } }
            public static string trainers { get { return Get("Screens/Titles/trainers"); } }
        }

        /// <summary>
        /// These are tournament labels under Screens/Tournament/. Here the underscores in names
        /// such as Grand_Tournament belong to the term name itself.
        /// </summary>
        public static class Screens_Tournament
        {
            public static string Add { get { return Get("Screens/Tournament/Add"); } }
            /// <summary>
            /// The grand, large and small tournament names are three separate terms, so each size's
            /// label is translated on its own.
            /// </summary>
            public static string Grand_Tournament { get { return Get("Screens/Tournament/Grand_Tournament"); } }
            public static string Join { get { return Get("Screens/Tournament/Join"); } }
            public static string Join_Tournament { get { return Get("Screens/Tournament/Join_Tournament"); } }
            public static string Large_Tournament { get { return Get("Screens/Tournament/Large_Tournament"); } }
            public static string Leave { get { return Get("Screens/Tournament/Leave"); } }
            public static string Remove { get { return Get("Screens/Tournament/Remove"); } }
            public static string Small_Tournament { get { return Get("Screens/Tournament/Small_Tournament"); } }
            /// <summary>
            /// This is the last term in the class. A new category goes in as another nested class,
            /// named by the same slash-to-underscore rule.
            /// </summary>
            public static string Tournament_Joined { get { return Get("Screens/Tournament/Tournament_Joined"); } }
        }
    }
}
