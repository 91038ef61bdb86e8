/*
 * Asks to change a fighter's look and names. The public constructor takes the appearance as a map
 * from appearance type to byte value and hands it to AppearanceHelper.Serialize, which packs it
 * into the single int the request carries. It then chains to the private constructor, which takes
 * that packed int and assigns every field. Skin type, gender and both names travel alongside as
 * required fields.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Helpers;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;
using Zadzen.Common.Unity3d;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateAppearanceRequest : BaseRequest
    {
        public UpdateAppearanceRequest()
        {
        }

        /// <summary>
        /// Serialization runs in the constructor initializer, before any field is set, so the
        /// dictionary must be in the form AppearanceHelper.Serialize accepts.
        /// </summary>
        public UpdateAppearanceRequest(long fighterId, Dictionary<AppearanceTypes, byte> dictionary, byte skinType, byte gender, string firstName, string lastName)
            : this(fighterId, AppearanceHelper.Serialize(dictionary), skinType, gender, firstName, lastName)
        {
        }

        /// <summary>
        /// Private, so callers cannot pass a raw packed int; every request built outside this class
        /// goes through the dictionary overload.
        /// </summary>
        private UpdateAppearanceRequest(long fighterId, int appearance, byte skinType, byte gender, string firstName, string lastName)
        {
            FighterId = fighterId;
            Appearance = appearance;
            SkinType = skinType;
            Gender = gender;
            FirstName = firstName;
            LastName = lastName;
        }

        [DataMember(Code = 184, IsOptional = false)]
        public int Appearance { get; private set; }
        [DataMember(Code = 142, IsOptional = false)]
        public long FighterId { get; private set; }
        [DataMember(Code = 14, IsOptional = false)]
        public byte SkinType { get; private set; }
        [DataMember(Code = 131, IsOptional = false)]
        public byte Gender { get; private set; }
        [DataMember(Code = 187, IsOptional = false)]
        public string FirstName { get; private set; }
        [DataMember(Code = 186, IsOptional = false)]
        public string LastName { get; private set; }
    }
}
