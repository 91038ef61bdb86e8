/*
 * A user's daily-reward status: the current day, the next reward time, the rewards granted now and
 * the full schedule of RewardDayDTO entries. Both lists are flattened to byte-keyed dictionaries,
 * so the schedule nests two levels deep, with each day's dictionary holding its own item list.
 */
using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class UserDailyRewardDTO : BaseDTO
    {

        public UserDailyRewardDTO()
        { 
        }

        public UserDailyRewardDTO(byte day, int nextRewardTime, IEnumerable<CountableItemDTO> reward, IEnumerable<RewardDayDTO> rewardList)
        {
            Day = day;
            NextRewardTime = nextRewardTime;
            CountableItems = reward.ToDictionaryList();
            RewardList = rewardList.ToDictionaryList();
        }

            
        /// <summary>
        /// Day uses code 14 and RewardList uses code 12, the same codes RewardDayDTO uses for its
        /// own Day and RewardList.
        /// </summary>
        [DataMember(Code = 14)]
        public byte Day
        {
            get;
            set;
        }

        [DataMember(Code = 15)]
        public int NextRewardTime
        {
            get;
            set;
        }

        [DataMember(Code = (byte)179)]
        public List<Dictionary<byte, object>> CountableItems
        {
            get;
             private set;
        }

        [DataMember(Code = 12)]
        public List<Dictionary<byte, object>> RewardList
        {
            get;
             private set;
        }




    }
}
