/*
 * One day's entry in a reward schedule: a day number and the items granted that day. The items are
 * held as a list of byte-keyed dictionaries, so the whole object travels through its DataMember
 * codes.
 */
using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class RewardDayDTO : BaseDTO
    {
        public RewardDayDTO()
        {
        }
        public RewardDayDTO(byte day, IEnumerable<CountableItemDTO> items)
        {
            Day = day;
            // Each CountableItemDTO becomes one dictionary in the list.
            RewardList = items.ToDictionaryList();
        }
        
        [DataMember(Code=14)]
        public byte Day
        {
            get;
            set;
        }

        [DataMember(Code = 12)]
        public List<Dictionary<byte, object>> RewardList
        {
            get;
            private set;
        }


    }
}
