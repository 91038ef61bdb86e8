/*
 * Holds a fighter's personal data, with every member optional, and derives a display name and a
 * weight class from it.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class FighterInfoDTO : BaseDTO
    {
        [DataMember(Code = (byte)187, IsOptional = true)]
        public string FirstName { get; set; }

        [DataMember(Code = (byte)186, IsOptional = true)]
        public string LastName { get; set; }

        [DataMember(Code = (byte)128, IsOptional = true)]
        public int Age { get; set; }

        [DataMember(Code = (byte)130, IsOptional = true)]
        public int Weight { get; set; }

        [DataMember(Code = (byte)129, IsOptional = true)]
        public int Height { get; set; }

        /// <summary>
        /// A null name is concatenated as empty, so null first and last names give a single space.
        /// </summary>
        public string GetFullname()
        {
            return FirstName + " " + LastName;
        }

        [DataMember(Code = (byte)134, IsOptional = true)]
        public byte NatonalityId { get; set; }

        /// <summary>
        /// The seven limits are inclusive upper bounds for the first seven names, and any weight
        /// above the last limit falls to the eighth name.
        /// </summary>
        private static readonly int[] weightClassLimits = { 57, 61, 66, 70, 77, 84, 93 };
        private static readonly string[] weightClassNames = { "Flyweight", "Bantamweight", "Featherweight", "Lightweight", "Welterweight", "Middleweight", "Light Heavyweight", "Heavyweight" };

        /// <summary>The MMA weight class of the fighter's weight (kg).</summary>
        public string WeightClass()
        {
            // Stops at the first limit not below Weight. A weight of 70 stops at limit 70 and
            // gives Lightweight, 71 gives Welterweight, and 100 passes all seven limits and gives
            // Heavyweight.
            int i = 0;
            while (i < weightClassLimits.Length && Weight > weightClassLimits[i])
            {
                i++;
            }
            return weightClassNames[i];
        }
    }
}
