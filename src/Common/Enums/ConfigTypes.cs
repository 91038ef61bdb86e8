namespace Common.Enums
{
    // Keys of the config grid (ConfigGSI), read through ConfigHelper.Get.
    public enum ConfigTypes : byte
    {
        maximum_individual_skills = 1,
        maximum_total_skills = 2,
        members_loose_count_per_period = 3,
        members_loose_max_period = 4,
        members_loose_period_in_minutes = 5,
        popularity_loose_max_period_in_minutes = 6,
        round_max_time = 7,
        stash_add_max_period_in_minutes = 8
    }
}
