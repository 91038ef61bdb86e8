/*
 * Holds one chat message together with its author's id, manager name, gym name, authorization
 * level and optional name color. The seven-argument constructor sets all of these at once, and the
 * parameterless one leaves them for a reader to fill.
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
    public class ChatMessageDTO : BaseDTO
    {
        public ChatMessageDTO() { }

        public ChatMessageDTO(long userId, byte authorizationLevel, int? nameColor, byte[] messageBytes,
            int created, string managerName, string gymName)
        {
            this.UserId = userId;
            this.AuthorizationLevel = authorizationLevel;
            this.NameColor = nameColor;
            this.MessageBytes = messageBytes;
            this.Created = created;
            this.ManagerName = managerName;
            this.GymName = gymName;
        }

        [DataMember (Code = (byte) 35, IsOptional = false)]
        public int Created { get; set; }

        [DataMember (Code = (byte) 83, IsOptional = false)]
        public string GymName { get; set; }

        [DataMember (Code = (byte) 69, IsOptional = false)]
        public string ManagerName { get; set; }
        
        /// <summary>
        /// The message text travels as raw bytes, not a string, so its encoding is up to whoever
        /// writes and reads MessageBytes.
        /// </summary>
        [DataMember(Code = (byte)245, IsOptional = false)]
        public byte[] MessageBytes { get; set; }

        [DataMember(Code = (byte)176, IsOptional = false)]
        public byte AuthorizationLevel { get; set; }

        /// <summary>
        /// This is the only optional member, and null means no color value is sent with the name.
        /// </summary>
        [DataMember (Code = (byte) 148, IsOptional = true)]
        public int? NameColor { get; set; }

        [DataMember(Code = (byte)225, IsOptional = false)]
        public long UserId { get; set; }
    }
}
