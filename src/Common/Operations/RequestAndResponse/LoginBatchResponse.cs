/*
 * Gathers seven sets of data into one message: fighters, gym items, trainers, trainings, resting
 * fighters, quests and daily rewards. The constructor converts each DTO collection into a list of
 * byte-keyed dictionaries and the daily rewards into one dictionary, reusing codes 140, 80 and 163
 * from the fighter, gym item and quest messages.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class LoginBatchResponse : BaseResponse
    {
        public LoginBatchResponse()
        {
        }

        /// <summary>
        /// Each collection is converted at construction, in parameter order; DailyRewards is the
        /// only single object and the only field marked optional.
        /// </summary>
        public LoginBatchResponse(IEnumerable<FighterSimpleDTO> fighters, IEnumerable<GymItemDTO> gymItems, IEnumerable<GymTrainerDTO> gymTrainers, IEnumerable<TrainingDTO> trainings,
            IEnumerable<RestingFighterDTO> restingFighters, IEnumerable<UserQuestDTO> userQuests, UserDailyRewardDTO dailyRewards)
        {
            Fighters = fighters.ToDictionaryList();
            GymItems = gymItems.ToDictionaryList();
            GymTrainers = gymTrainers.ToDictionaryList();
            Trainings = trainings.ToDictionaryList();
            RestingFighters = restingFighters.ToDictionaryList();
            UserQuests = userQuests.ToDictionaryList();
            DailyRewards = dailyRewards.ToDictionary();
        }

        [DataMember(Code = 140)]
        public List<Dictionary<byte, object>> Fighters { get; private set; }

        [DataMember(Code = 80)]
        public List<Dictionary<byte, object>> GymItems { get; private set; }

        [DataMember(Code = 189)]
        public List<Dictionary<byte, object>> GymTrainers { get; private set; }

        [DataMember(Code = 37)]
        public List<Dictionary<byte, object>> Trainings { get; private set; }

        [DataMember(Code = 22)]
        public List<Dictionary<byte, object>> RestingFighters { get; private set; }

        [DataMember(Code = 163)]
        public List<Dictionary<byte, object>> UserQuests { get; private set; }

        [DataMember(Code = 147, IsOptional = true)]
        public Dictionary<byte, object> DailyRewards { get; private set; }
    }
}
