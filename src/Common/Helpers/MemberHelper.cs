/*
 * Advances a gym's popularity, gold stash and member count from the last calculation time to now,
 * and gives related rates. The four-ref Calculate reads the time from CustomDate.Now and charges
 * popularity once per elapsed hour bucket. It then hands the elapsed minutes to the second
 * Calculate, which adds stash and removes members minute by minute. All state travels through ref
 * parameters, so the caller owns it and must store the new values. Period lengths, loss counts and
 * caps come from ConfigHelper.
 */
using Common.Enums;
using Common.Models.StorageModels.GridStorageItems;
using Zadzen.Common;
using System;
using Zadzen.Storage;
using System.Linq;
using Common.Types;

namespace Common.Helpers
{
    public static class MemberHelper
    {
        

    /// <summary>
    /// Times are in seconds. If now falls in the same minute bucket as the last run, only
    /// lastCalculation moves; for example, last 125 and now 170 are both minute 2, so it returns
    /// false and stores 170.
    /// </summary>
    public static bool Calculate(byte storageGymTypeId, ref int lastCalculation, ref int currentPopularity, ref int currentStash, ref int currentMembersCounts)
    {
        int now = CustomDate.Now;
        int lastInMinutes = lastCalculation / 60;
        int currentInMinutes  = now / 60;

        int lastInHours = lastCalculation / 3600;
        int currentInHours = now / 3600;


        if (currentInMinutes <= lastInMinutes){
           lastCalculation = now;
           return false;
        }

        GymTypeGRSI gymTypeGrsi = Storage.GetGrid<GymTypeGSI>().Get(storageGymTypeId);
        ItemIdCount goldForStash = Array.Find(gymTypeGrsi.Required, x => x.ItemId == UserInfo.GoldId);
        
        // Hours are compared as buckets, so last 3500 and now 3700 cross from hour 0 to hour 1 and
        // charge one hour after 200 seconds. Popularity is charged before the minute loop, so
        // member loss sees the reduced value.
        if (currentInHours > lastInHours){
            // The gym type's per-minute cost value is applied once per elapsed hour bucket by
            // DecreasePrestige.
            DecreasePrestige(ref currentPopularity, currentMembersCounts,
                gymTypeGrsi.CostPerMemberPerMinute, currentInHours - lastInHours);
        }

        // The gold count from the gym type's Required array goes in as the popularity threshold
        // for member loss.
        Calculate(
                currentPopularity, 
                ref currentStash, 
                ref currentMembersCounts, 
                goldForStash.Count,
                gymTypeGrsi.GoldStashLimit,
                gymTypeGrsi.MembersLimit,
                lastInMinutes,
                currentInMinutes,
                gymTypeGrsi.CollectPerMemberPerMinute);

        lastCalculation = now;
        return true;
    }

    /// <summary>
    /// lastInMinutes is a value parameter, so the loop counter's increments do not reach the
    /// caller.
    /// </summary>
    public static void Calculate(
        int currentPopularity,
        ref int currentStash, 
        ref int currentMembersCount,
        int minPopularity,
        int maxStash,
        short maxMembersCount,
        int lastInMinutes, 
        int currentInMinutes,
        float collectPerMemberPerMinute)
    {

        // Members are clamped to the limit before any stash is generated from them.
        if (maxMembersCount < currentMembersCount) {
            currentMembersCount = maxMembersCount;
        }

        int periodInMinutes = (int)ConfigHelper.Get (ConfigTypes.members_loose_period_in_minutes);
        int maxLosses = (int) ConfigHelper.Get(ConfigTypes.members_loose_max_period);
        int stashPeriodInMinutes = (int)ConfigHelper.Get (ConfigTypes.stash_add_max_period_in_minutes);

        int losses = 0;
        int stash = 0;

        // Each elapsed minute adds stash until stashPeriodInMinutes minutes are used. A member is
        // lost on minutes divisible by periodInMinutes, up to maxLosses times. For minutes 10 to
        // 19 with period 5 and the threshold met, losses happen at 10 and 15. A period of 0 makes
        // the modulo throw.
        for (; lastInMinutes < currentInMinutes; lastInMinutes++) {
            if (stash < stashPeriodInMinutes) {
                GenerateStash(
                    ref currentStash, 
                    currentMembersCount, 
                    maxStash,
                    collectPerMemberPerMinute);
                stash++;
            }

            // Popularity is not changed inside the loop, so the threshold test gives the same
            // answer every minute. Losses occur when popularity is at or below the threshold.
            if (lastInMinutes % periodInMinutes == 0 && minPopularity >= currentPopularity && losses < maxLosses) {
                DecreaseMembers(ref currentMembersCount);
                losses++;
            }
        }


        // The floor of one member applies only after the loop, so a gym with zero members
        // generated no stash during it.
        if (currentMembersCount < 1) {
            currentMembersCount = 1;
        }
        
    }

        /// <summary>
        /// Not capped at 100: 300 of 200 gives 150 and 50 of 200 gives 25. A required value of zero
        /// or less gives 100.
        /// </summary>
        public static int GetHappinessForCurrentGym(int currentPop, int requiredPop)
        {
            if (requiredPop > 0)
            {
                return (int)(((float)currentPop / requiredPop) * 100.0f);

            }
            return 100;
            
        }
        
        /// <summary>
        /// The first entry of Required is taken as the popularity requirement, so an empty array
        /// throws.
        /// </summary>
        public static int GetMemberChangeRate(byte storageGymType, int currentPopularity, int memberCount)
        {
            GymTypeGRSI gymTypeGrsi = Storage.GetGrid<GymTypeGSI>().Get(storageGymType);
            return GetMemberChangeRate(
                currentPopularity, 
                gymTypeGrsi.Required[0].Count, 
                gymTypeGrsi.MembersLimit,
                memberCount,
                gymTypeGrsi.CollectPerMemberPerMinute
            );
        }

        /// <summary>
        /// The result is the gain plus a negative loss when popularity is below the requirement;
        /// gain 3 with a configured loss of 2 gives 1. Equality counts as no loss here, while the
        /// minute loop loses members at equality.
        /// </summary>
        public static int GetMemberChangeRate(int currentPop, int requiredPop, 
            int maxMembersCount,    int memberCount, float collectPerMember)
        {
            int loose = currentPop >= requiredPop ? 0 : Loose();
            
            short gain = GetGain(maxMembersCount, memberCount, collectPerMember);
            return gain + loose;
        }
        


        /// <summary>
        /// Rounds halves up for non-negative values: 2.5 gives 3 and 2.49 gives 2. The cast
        /// truncates toward zero, so -2.7 gives -2.
        /// </summary>
        public static int Round(float value)
        {
            int rounded = (int)value;
            if (value - rounded >= 0.50)
            {
                rounded += 1;
            }
            return rounded;
        }
        
        /// <summary>
        /// For example, 10 members at 0.35 collect 3.5, which rounds to 4.
        /// </summary>
        private static int Collect(int membersCount, float collectPerMember)
        {
            return Round(membersCount * collectPerMember);
        }

        /// <summary>
        /// With a loss of 5, 3 members become max(-2, 1) = 1, while 0 members stay at max(-5, 0) =
        /// 0.
        /// </summary>
        private static void DecreaseMembers(ref int currentMembersCount)
        {
            // A loss leaves at least the one member the count ends with.
            currentMembersCount = Math.Max(currentMembersCount + MemberDecrease(), Math.Min(currentMembersCount, 1));
        }

        /// <summary>
        /// The cap is the configured minutes divided by 60, so 300 minutes allow at most 5 hours.
        /// Ten elapsed hours are then charged only 5 times.
        /// </summary>
        private static void DecreasePrestige(ref int currentPopularity, int currentMembersCount, float costPerMemberPerHour, int hours)
        {
            int max = (int) (ConfigHelper.Get(ConfigTypes.popularity_loose_max_period_in_minutes) / 60);

            hours = Math.Min(max, hours);

            for (; hours > 0; hours--)
            {
                SpendPopularity(ref currentPopularity, currentMembersCount, costPerMemberPerHour);
            }
        }
        
        /// <summary>
        /// The gain is the smaller of the free slots and round(collected / (2 × limit)). With limit
        /// 100, 40 members and 300 collected, round(1.5) = 2 is below the 60 free slots, so the
        /// gain is 2. Members above the limit give a negative result.
        /// </summary>
        private static short Gain(int memberCount, int maxMembersCount, int collectedAmount)
        {
            return (short) Math.Min(maxMembersCount - memberCount, Round(collectedAmount / (maxMembersCount * 2.0f)));
        }


        /// <summary>
        /// Stash grows only with members and below the cap, and never past the cap. Stash 95 with
        /// cap 100 and a collection of 10 ends at 100.
        /// </summary>
        private static void GenerateStash(ref int currentStash, int currentMembersCount, int maxStash, float collectPerMember)
        {
            if (currentMembersCount == 0)
            {
                return;
            }
            
            if (currentStash >= maxStash)
            {
                return;
            }

            currentStash += Math.Min(Collect(currentMembersCount, collectPerMember), maxStash - currentStash);
        }

        private static short GetGain(int maxMembersCount, int memberCount, float collectPerMember)
        {

            // The argument order differs between the two methods: GetGain takes the limit first,
            // Gain takes the member count first.
            return Gain(memberCount, maxMembersCount, Collect(memberCount, collectPerMember));
        }
        
        private static void IncreaseMembers(ref int currentMembersCount, int maxMembersCount, int collectedAmount)
        {
            MemberIncrease(ref currentMembersCount, maxMembersCount, collectedAmount);
        }


        private static int Loose()
        {

            // The configured loss count is negated, so callers add it to shrink the count.
            return  -1 *(int)ConfigHelper.Get(ConfigTypes.members_loose_count_per_period);
        }
        
        private static int MemberDecrease()
        {
            return Loose();
        }

        private static void MemberIncrease(ref int currentMembersCount, int maxMembersCount, int collectedAmount)
        {
            // The gain is computed from the current count, so a gym at its limit gains nothing.
            currentMembersCount = currentMembersCount + Gain(currentMembersCount, maxMembersCount, collectedAmount);
        }

        /// <summary>
        /// Nothing changes with zero members, non-positive popularity or a non-positive cost.
        /// Otherwise popularity drops by round(members × cost) but not below 0; 12 members at 2.5
        /// take 40 down to 10.
        /// </summary>
        private static void SpendPopularity(ref int currentPopularity, int currentMembersCount, float costPerMember)
        {
            if (currentMembersCount == 0)
            {
                return;
            }

            
            if (currentPopularity > 0 && costPerMember > 0)
            {
                currentPopularity = Math.Max(currentPopularity - Round(currentMembersCount * costPerMember), 0);


            }

        }
    }
}
