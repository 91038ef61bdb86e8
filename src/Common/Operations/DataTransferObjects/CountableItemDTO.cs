/*
 * Gives a count for one base item, with an optional int regeneration time.
 */
using Common.Types;
using Zadzen.Logger;
using Zadzen.Operations;
using Zadzen.Extentions;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class CountableItemDTO : BaseDTO
    {
        public CountableItemDTO() { }

        /// <summary>
        /// RegeneratedAt is assigned only when a value is passed, so with the default null the
        /// optional code 157 field stays null. BaseItemId and Count are always set.
        /// </summary>
        public CountableItemDTO(short baseItemId, int count, int? regeneratedAt = null)
        {
            BaseItemId = baseItemId;
            Count = count;
            if (regeneratedAt.HasValue)
            {
                RegeneratedAt = regeneratedAt;
            }
        }

        [DataMember (Code = (byte) 169, IsOptional = false)]
        public short BaseItemId { get; set; }

        [DataMember (Code = (byte) 168, IsOptional = false)]
        public int Count { get; set; }

        [DataMember (Code = (byte) 157, IsOptional = true)]
        public int? RegeneratedAt { get; set; }
    }
}
