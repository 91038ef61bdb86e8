/*
 * Minimal user identity: an id, first and last names, and a level byte. Each is read-only outside
 * the class through a private setter.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class UserSimpleDTO : BaseDTO
    {
        public UserSimpleDTO()
        {
        }

        /// <summary>
        /// Sets the id and names only, leaving Level at its default of 0.
        /// </summary>
        public UserSimpleDTO(long id, string firstName, string lastName)
        {
            Id = id;
            FirstName = firstName;
            LastName = lastName;
        }


        [DataMember(Code = (byte)187)]
        public string FirstName { get; private set; }

        [DataMember(Code = (byte)225)]
        public long Id { get; private set; }

        [DataMember(Code = (byte)186)]
        public string LastName { get; private set; }

        [DataMember(Code = (byte)150)]
        public byte Level { get; private set; }
        }
}
