/*
 * Defines feed events: an abstract base with a creation time and an event type code, plus four
 * concrete events for a fight start and for a tournament bracket advance, next matchup and result.
 * Each concrete class fixes FeedEventType in its getter and ignores writes, so the type under code
 * 120 always matches the class. Each event has a companion extension class whose GetConvertedClass
 * builds the matching feed event object. It fills that object through PopulateFromDTO, passing
 * Created, the type cast back to EFeedEventType, and the event's own fields.
 */
using Zadzen.Logger;
using Zadzen.Operations;
using Zadzen.Extentions;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects.Feed
{
    /// <summary>
    /// The base declares FeedEventType as abstract and tags it with code 120, and every subclass
    /// repeats the same tag on its override.
    /// </summary>
    public abstract class FeedEventDTO : BaseDTO
    {
        [DataMember (Code = (byte) 120, IsOptional = false)]
        public abstract int FeedEventType { get; set; }

        /// <summary>
        /// The constructor is protected, so the base can only be built through a subclass.
        /// </summary>
        protected FeedEventDTO()
        {
        }
        
        [DataMember (Code = (byte) 35, IsOptional = false)]
        public int Created { get; set; }
    }

    #region Derived Classes
    public class StartFightFeedEventDTO : FeedEventDTO
    {
        public StartFightFeedEventDTO() { }

        [DataMember (Code = (byte) 142, IsOptional = false)]
        public long FighterId { get; set; }

        [DataMember (Code = (byte) 62, IsOptional = false)]
        public long OpponentId { get; set; }

        [DataMember (Code = (byte) 181, IsOptional = false)]
        public string OpponentName { get; set; }
        
        [DataMember (Code = (byte) 223, IsOptional = false)]
        public int MatchType { get; set; }
        
        /// <summary>
        /// The setter throws away any value written, for example by a reader filling fields, so
        /// this property always returns StartFight.
        /// </summary>
        [DataMember (Code = (byte) 120, IsOptional = false)]
        public override int FeedEventType
        {
            get { return (int) EFeedEventType.StartFight; }
            set {}
        }
    }

    public static class StartFightFeedEventDTOExt
    {
        /// <summary>
        /// Each call builds a new StartFightFeedEvent and fills it with a single PopulateFromDTO
        /// call.
        /// </summary>
        public static StartFightFeedEvent GetConvertedClass (this StartFightFeedEventDTO dto)
        {
            StartFightFeedEvent feedEvent = new StartFightFeedEvent();

            feedEvent.PopulateFromDTO (dto.Created, (EFeedEventType) dto.FeedEventType, dto.FighterId, dto.MatchType, dto.OpponentName);
            
            return feedEvent;
        }
    }
    
    public class TournamentAdvancingBracketFeedEventDTO : FeedEventDTO
    {
        public TournamentAdvancingBracketFeedEventDTO() { }
        
        [DataMember (Code = (byte) 142, IsOptional = false)]
        public long FighterId { get; set; }
        
        /// <summary>
        /// TournamentType and TournamentId use codes 4 and 2, which all three tournament events
        /// share. FighterId keeps code 142, as in StartFightFeedEventDTO.
        /// </summary>
        [DataMember (Code = (byte) 4, IsOptional = false)]
        public byte TournamentType { get; set; }

        [DataMember (Code = (byte) 2, IsOptional = false)]
        public long TournamentId { get; set; }

        [DataMember(Code = (byte)57, IsOptional = false)]
        public int MatchupStart { get; set; }

        /// <summary>
        /// Round is sent under code 31, the same code TournamentResultFeedEventDTO uses for
        /// Placement.
        /// </summary>
        [DataMember (Code = (byte) 31, IsOptional = false)]
        public int Round { get; set; }
        
        [DataMember (Code = (byte) 120, IsOptional = false)]
        public override int FeedEventType
        {
            get { return (int) EFeedEventType.TournamentAdvancingBracket; }
            set {}
        }
    }

    public static class TournamentAdvancingBracketFeedEventDTOExt
    {
        /// <summary>
        /// Round is narrowed from int to byte for PopulateFromDTO, so in an unchecked context a
        /// value such as 257 arrives as 1. The round goes in after the tournament type and before
        /// the fighter id.
        /// </summary>
        public static AdvTournBracketFeedEvent GetConvertedClass(this TournamentAdvancingBracketFeedEventDTO dto)
        {
            AdvTournBracketFeedEvent feedEvent = new AdvTournBracketFeedEvent();

            feedEvent.PopulateFromDTO(dto.Created, (EFeedEventType)dto.FeedEventType, dto.TournamentType, (byte) dto.Round, dto.FighterId, dto.MatchupStart);

            return feedEvent;
        }
    }

    public class TournamentNextMatchupFeedEventDTO : FeedEventDTO
    {
        public TournamentNextMatchupFeedEventDTO() { }
        
        [DataMember (Code = (byte) 142, IsOptional = false)]
        public long FighterId { get; set; }
        
        [DataMember (Code = (byte) 4, IsOptional = false)]
        public byte TournamentType { get; set; }

        [DataMember (Code = (byte) 2, IsOptional = false)]
        public long TournamentId { get; set; }

        [DataMember(Code = (byte)57, IsOptional = false)]
        public int MatchupStart { get; set; }
        
        [DataMember (Code = (byte) 120, IsOptional = false)]
        public override int FeedEventType
        {
            get { return (int) EFeedEventType.TournamentNextMatchup; }
            set {}
        }
    }

    public static class TournamentNextMatchupFeedEventDTOExt
    {
        /// <summary>
        /// This conversion passes the tournament type, the fighter and the matchup start, with no
        /// round.
        /// </summary>
        public static TournamentNextMatchupFeedEvent GetConvertedClass(this TournamentNextMatchupFeedEventDTO dto)
        {
            TournamentNextMatchupFeedEvent feedEvent = new TournamentNextMatchupFeedEvent();

            feedEvent.PopulateFromDTO(dto.Created, (EFeedEventType)dto.FeedEventType, dto.TournamentType, dto.FighterId, dto.MatchupStart);

            return feedEvent;
        }
    }
    
    public class TournamentResultFeedEventDTO : FeedEventDTO
    {
        public TournamentResultFeedEventDTO() { }
        
        [DataMember (Code = (byte) 142, IsOptional = false)]
        public long FighterId { get; set; }
        
        [DataMember (Code = (byte) 4, IsOptional = false)]
        public byte TournamentType { get; set; }

        [DataMember (Code = (byte) 2, IsOptional = false)]
        public long TournamentId { get; set; }

        [DataMember(Code = (byte)31, IsOptional = false)]
        public int Placement { get; set; }
        
        [DataMember (Code = (byte) 120, IsOptional = false)]
        public override int FeedEventType
        {
            get { return (int) EFeedEventType.TournamentResult; }
            set {}
        }
    }

    public static class TournamentResultFeedEventDTOExt
    {
        /// <summary>
        /// Placement is narrowed to byte the same way Round is in the bracket event, so placements
        /// from 0 to 255 pass through unchanged.
        /// </summary>
        public static TournamentResultFeedEvent GetConvertedClass(this TournamentResultFeedEventDTO dto)
        {
            TournamentResultFeedEvent feedEvent = new TournamentResultFeedEvent();

            feedEvent.PopulateFromDTO(dto.Created, (EFeedEventType)dto.FeedEventType, dto.TournamentType, (byte) dto.Placement, dto.FighterId);

            return feedEvent;
        }
    }
    #endregion
}
