/*
 * Checks the shared rule helpers for members and stash, training, tournaments, quests, resting,
 * rewards and curse words against a small fixed set of storage rows. The constructor runs before
 * every test, because xUnit builds a new instance for each one, so rows deleted by one test come
 * back for the next. It clears quest rows a game run left, loads the rows with one deletion in the
 * same response, and moves the game clock to half past an hour. Each test then reads grids through
 * Storage.GetGrid or calls the static helpers directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Helpers;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Xunit;
using Zadzen.Common;
using Zadzen.Storage;

namespace Game.Tests
{
    // The shared rules on storage grid rows, loaded the way the game loads them (Storage.Load(SyncStorageResponse)).
    // In the engine's collection: the game's runs load the server's rows into the same static storage.
    [Collection("Engine")]
    public class HelperRulesTests
    {
        /// <summary>
        /// Builds a row's storage key from its grid's key type and the row's id within that grid,
        /// the way the rows dictionary below is keyed.
        /// </summary>
        private static long Key(StorageKeyType grid, long innerKey)
        {
            return Storage.StorageKey((byte)grid, innerKey);
        }

        public HelperRulesTests()
        {
            // Each value is the row's column list in order; the gym type row, for example, holds
            // its required items as "id,count;id,count" and its cost per member per minute as the
            // string "0.5".
            var rows = new Dictionary<long, object>
            {
                { Key(StorageKeyType.Configs, (byte)ConfigTypes.members_loose_period_in_minutes), new object[] { 5 } },
                { Key(StorageKeyType.Configs, (byte)ConfigTypes.members_loose_max_period), new object[] { 2 } },
                { Key(StorageKeyType.Configs, (byte)ConfigTypes.members_loose_count_per_period), new object[] { 1 } },
                { Key(StorageKeyType.Configs, (byte)ConfigTypes.stash_add_max_period_in_minutes), new object[] { 60 } },
                { Key(StorageKeyType.Configs, (byte)ConfigTypes.popularity_loose_max_period_in_minutes), new object[] { 120 } },
                { Key(StorageKeyType.Configs, (byte)ConfigTypes.maximum_total_skills), new object[] { 25.0 } },
                { Key(StorageKeyType.GymTypes, 1), new object[] { "1002,100;1000,5", 10, 50, 1.5, "0.5" } },
                { Key(StorageKeyType.Skills, 1), new object[] { true } },
                { Key(StorageKeyType.Skills, 2), new object[] { 1 } },
                { Key(StorageKeyType.Skills, 3), new object[] { false } },
                { Key(StorageKeyType.Trainers, 1), new object[] { new Dictionary<string, object> { { "1", 20 }, { "2", 30 }, { "3", 9 }, { "4", 50 } }, 4 } },
                { Key(StorageKeyType.TrainingTypes, 1), new object[] { new object[] { 1, 2, 3 }, 1001 } },
                { Key(StorageKeyType.TrainingCompletes, 600), new object[] { 5 } },
                { Key(StorageKeyType.TrainingCompletes, 3600), new object[] { 20 } },
                { Key(StorageKeyType.QuickFight, 1), new object[] { "1000,25" } },
                { Key(StorageKeyType.CurseWords, 1), new object[] { "darn" } },
                { Key(StorageKeyType.CurseWords, 2), new object[] { "heck" } },
                { Key(StorageKeyType.Quests, 1), new object[] { 1, "quest_one", "quest_one_desc", 3, "", "", "1000,10", 2 } },
                { Key(StorageKeyType.Quests, 2), new object[] { 2 } },
                { Key(StorageKeyType.QuestItems, 10003), new object[] { 1 } }
            };
            // Quest rows a game run left behind go, so that the quest grids hold these rows only.
            var deleted = Storage.GetGrid<QuestGSI>().Keys.Select(id => Key(StorageKeyType.Quests, id))
                .Concat(Storage.GetGrid<QuestItemsGSI>().Keys.Select(id => Key(StorageKeyType.QuestItems, id))).ToList();
            // A response with no rows only deletes, here under data version 7.
            Storage.Load(new SyncStorageResponse(null, 7, deleted));
            // Curse word row 2 is added and deleted in the same response, and the first test finds
            // it gone, so the deletions win over rows loaded alongside them.
            Storage.Load(new SyncStorageResponse(rows, 7, new List<long> { Key(StorageKeyType.CurseWords, 2) }));
            // The game clock stands in the middle of an hour, so that a run stays within it.
            CustomDate.timeShift = 0;
            CustomDate.timeShift = (CustomDate.Now / 3600 + 1) * 3600 + 1800 - CustomDate.Now;
        }

        [Fact]
        public void StorageLoadsRowsConvertsColumnsAndDeletes()
        {
            GymTypeGRSI gym = Storage.GetGrid<GymTypeGSI>().Get(1);
            // The "1002,100;1000,5" column becomes two item-count pairs in their written order,
            // and the "0.5" string column becomes a float.
            Assert.Equal(new[] { new ItemIdCount(1002, 100), new ItemIdCount(1000, 5) }, gym.Required);
            Assert.Equal(0.5f, gym.CostPerMemberPerMinute);
            Assert.Equal("quest_one", Storage.GetGrid<QuestGSI>().Get(1).Name);
            Assert.Equal(QuestAction.PlaceItem, Storage.GetGrid<QuestGSI>().Get(1).Action);
            // Curse word 2 stays absent after the constructor's load.
            Assert.False(Storage.GetGrid<CurseWordGSI>().ContainsInnerKey(2));

            // A later load at version 8 that deletes quest 2 leaves quest 1 as the only quest row.
            Storage.Load(new SyncStorageResponse(null, 8, new List<long> { Key(StorageKeyType.Quests, 2) }));
            Assert.Equal(new short[] { 1 }, Storage.GetGrid<QuestGSI>().Keys);
        }

        [Fact]
        public void MemberCalculateFillsStashLosesMembersAndPrestigeOverElapsedMinutes()
        {
            int now = CustomDate.Now;
            // Ten minutes since the last count, with 500 popularity and 4 members.
            int last = now - 600, popularity = 500, stash = 0, members = 4;
            // Returns true when minutes have passed and moves last up to now; the stash gets 10 x
            // round(4 x 1.5) = 60, capped at the gym's 50.
            Assert.True(MemberHelper.Calculate(1, ref last, ref popularity, ref stash, ref members));
            Assert.Equal(50, stash); // 10 minutes of round(4 * 1.5), up to the stash limit
            Assert.Equal(4, members);
            Assert.Equal(500, popularity);
            Assert.True(last >= now);

            // Called again at once, no minute has passed since last, so it returns false.
            Assert.False(MemberHelper.Calculate(1, ref last, ref popularity, ref stash, ref members));

            // At 50 popularity members leave: 10 minutes at one member per 5-minute period is 2
            // periods, within the cap of 2, so 4 members become 2.
            last = CustomDate.Now - 600; popularity = 50; stash = 0;
            MemberHelper.Calculate(1, ref last, ref popularity, ref stash, ref members);
            Assert.Equal(2, members); // one lost every 5 minutes while popularity <= required, at most 2

            // A lone member is kept through the losses, and the stash is 10 x round(1 x 1.5) = 20,
            // under the cap of 50.
            members = 1; stash = 0;
            last = CustomDate.Now - 600;
            MemberHelper.Calculate(1, ref last, ref popularity, ref stash, ref members);
            Assert.Equal(1, members);
            Assert.Equal(20, stash); // the one member stays through the losses: 10 minutes of round(1 * 1.5)

            // Three hours back: popularity counts at most 120 minutes, and the stash at most 60
            // minutes, 60 x 6 = 360, capped at 50.
            last = CustomDate.Now - 3 * 3600; popularity = 500; members = 4; stash = 0;
            MemberHelper.Calculate(1, ref last, ref popularity, ref stash, ref members);
            Assert.Equal(496, popularity); // 2 hours (the cap) of round(4 * 0.5)
            Assert.Equal(50, stash);

            Assert.Equal(50, MemberHelper.GetHappinessForCurrentGym(50, 100));
            Assert.Equal(100, MemberHelper.GetHappinessForCurrentGym(50, 0));
            // round(6 / 20) = round(0.3) = 0, so no gain; at 50 popularity one member is lost per
            // period, giving -1.
            Assert.Equal(0, MemberHelper.GetMemberChangeRate(1, 500, 4)); // gain min(10 - 4, round(6 / 20)), no loss
            Assert.Equal(-1, MemberHelper.GetMemberChangeRate(1, 50, 4));
            // Halves round up here: 2.5 gives 3, where .NET's default Math.Round would give 2.
            Assert.Equal(3, MemberHelper.Round(2.5f));
            Assert.Equal(2, MemberHelper.Round(2.49f));
        }

        [Fact]
        public void TrainingIncreasesDurationsAndCompleteFee()
        {
            TrainerGRSI trainer = Storage.GetGrid<TrainerGSI>().Get(1);
            TrainingTypeGRSI type = Storage.GetGrid<TrainingTypeGSI>().Get(1);
            var skills = new Dictionary<byte, int> { { 1, 10 }, { 2, 10 }, { 3, 5 } };

            // Each increase depends on the skill's current value, the trainer's value for that
            // skill, the training type's skill list and the skill rows; skill 3 goes from 5 up to
            // the trainer's 9.
            IDictionary<byte, int> increases = TrainingHelper.GetTrainingSkillIncreases(skills, trainer, type);

            Assert.Equal(new Dictionary<byte, int> { { 1, 4 }, { 2, 1 }, { 3, 4 } }, increases);
            Assert.True(TrainingHelper.WillGainSomething(skills, trainer, type));
            // Skill 3 already at the trainer's 9 has nothing to gain.
            Assert.False(TrainingHelper.WillGainSomething(new Dictionary<byte, int> { { 3, 9 } }, trainer, type));

            // The same duration in two units: 40 minutes is 2400 seconds, so a training started
            // 2400 seconds ago is finished and one started 2000 seconds ago is not.
            Assert.Equal(40f, TrainingHelper.TrainingTimeInMinutes(60, 50, 20));
            Assert.Equal(2400, TrainingHelper.TrainingTimeInSeconds(60, 50, 20));
            Assert.True(TrainingHelper.IsTrainingFinished(CustomDate.Now - 2400, 60, 50, 20));
            Assert.False(TrainingHelper.IsTrainingFinished(CustomDate.Now - 2000, 60, 50, 20));

            TrainingTypeGSI grid = Storage.GetGrid<TrainingTypeGSI>();
            // The fee is the training type's item 1001 with the count of the training-complete row
            // that covers the time: 100 seconds falls under the 600 row, giving 5, and 1000
            // seconds under the 3600 row, giving 20.
            Assert.Equal(new ItemIdCount(1001, 5), TrainingHelper.GetTrainingSpendItem(grid, 100));
            Assert.Equal(new ItemIdCount(1001, 20), TrainingHelper.GetTrainingSpendItem(grid, 1000));
        }

        [Fact]
        public void TournamentStagesBracketsAndFees()
        {
            // 32 participants halve down to one winner over 5 stages.
            Assert.Equal(5, TournamentHelper.GetTotalTournamentStagesForParticipants(32));
            Assert.Equal(16, TournamentHelper.GetTotalBracketsPerTournamentStageAndType(1, 3));
            Assert.Equal(1, TournamentHelper.GetFightingRoundsPerBracketByTournamentStageAndType(1, 3));
            Assert.Equal(3, TournamentHelper.GetFightingRoundsPerBracketByTournamentStageAndType(3, 3));
            Assert.Equal(4, TournamentHelper.GetFightingRoundsPerBracketByTournamentStageAndType(1, 4));
            Assert.Equal(16, TournamentHelper.GetFighterVSFighterBaseSeedForRound(2));
            Assert.Equal(16 + 2, TournamentHelper.GetNextBracketSeedForRoundAndType(3, 1, 5));
            // Round 4 has no bracket base seed for type 1 and throws instead of returning a value.
            Assert.Throws<InvalidOperationException>(() => TournamentHelper.GetBracketBaseSeedForRoundAndType(4, 1));
            Assert.False(TournamentHelper.HasGenderSpecification(FightType.CompetitiveGymVsGym));
            Assert.Equal(6, TournamentHelper.GetAceRound(4));
            // Fees come back as dictionaries keyed by currency type; the two currency ids are the
            // same ones the gym type row requires.
            Assert.Equal(10000, TournamentHelper.GetLeavingFee(2)[(CurrencyType)1002]);
            Assert.Equal(4000, TournamentHelper.GetLeavingFee(2)[(CurrencyType)1000]);
            Assert.Equal(5000, TournamentHelper.GetDefaultEntryFees(7)[(CurrencyType)1002]);
        }

        [Fact]
        public void QuestsRestingRewardsAndCurseWords()
        {
            // GetQuest looks in both quest grids: 1 is a quest row, 10003 a quest item row, and 9
            // is in neither, so the result is null.
            Assert.IsType<QuestGRSI>(QuestHelper.GetQuest(1));
            Assert.IsType<QuestItemsGRSI>(QuestHelper.GetQuest(10003));
            Assert.Null(QuestHelper.GetQuest(9));
            // After the constructor's deletions, exactly these three ids remain across the two
            // grids.
            Assert.Equal(new short[] { 1, 2, 10003 }, QuestHelper.QuestIds().OrderBy(i => i));

            // The resting fee is the quick fight row's "1000,25" parsed into one item-count pair.
            Assert.Equal(new[] { new ItemIdCount(1000, 25) }, RestingHelper.CompleteFee());

            Assert.Equal(8, RewardHelper.GetMaximumProgressForType(RewardType.GymWeeklyAttendance));
            Assert.Equal(255, RewardHelper.GetMaximumProgressForType(RewardType.ClanChest));
            // A reward type with no listed maximum gets 1.
            Assert.Equal(1, RewardHelper.GetMaximumProgressForType((RewardType)5));

            // Matching ignores case; heck is not matched because its row was deleted in the
            // constructor.
            Assert.True("Oh DARN it".ContainsBadWords());
            Assert.False("Oh heck".ContainsBadWords());
            // Each match, whatever its case, becomes the same five asterisks even though the word
            // has four letters.
            Assert.Equal("Oh ***** it, *****", "Oh DARN it, darn".FilterBadWords());
        }
    }
}
