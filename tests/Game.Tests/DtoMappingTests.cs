/*
 * Checks that data transfer objects survive conversion to byte-keyed dictionaries with
 * ToDictionary and back with ToDTO, without engine or server. A fight with two rounds of steps is
 * sent and read back, including a step with null damage and indexes out of range. Optional members
 * left null are not written, and received values of other numeric types are converted to the
 * members' types. Item strings separated by commas are parsed by their own constructors. The
 * assembly attribute turns off test parallelization for the whole test assembly.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Tournament;
using Common.Types;
using Xunit;
using Zadzen.Operations.Types;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class DtoMappingTests
    {
        [Fact]
        public void FightWithRoundsAndStepsTravelsAsDictionaryAndBack()
        {
            var rounds = new[]
            {
                new FightRoundDTO(1, 30.5f, new[] { new FightStepDTO(7, 1, 12), new FightStepDTO(8, 2, null) }, new List<byte> { 10 }, new List<byte> { 9 }),
                new FightRoundDTO(2, 12f, new[] { new FightStepDTO(9, 3, 4) }, new List<byte> { 10 }, new List<byte> { 8 })
            };
            // In the first round, step 7 deals 12 damage and step 8 has none, and its blue score
            // list is { 9 }.
            Dictionary<byte, object> sent = new FightDTO(42, 1, 2, 3, FightResult.BlueWinner, 1000, rounds).ToDictionary();

            FightDTO fight = sent.ToDTO<FightDTO>();

            Assert.Equal(42, fight.Id);
            Assert.Equal(2, fight.BlueId);
            Assert.Equal((byte)FightResult.BlueWinner, fight.FightResult);
            Assert.Equal(2, fight.GetRounds().Count());
            FightRoundDTO first = fight.GetRound(0);
            Assert.Equal(30.5f, first.Time);
            Assert.Equal(new byte[] { 9 }, first.BlueScore);
            Assert.Equal(new byte[] { 7, 8 }, first.GetSteps().Select(s => s.StorageMoveId));
            Assert.Equal(12, first.GetStep(0).Damage);
            Assert.Null(first.GetStep(1).Damage);
            Assert.Equal(4, fight.GetRound(1).GetStep(0).Damage);
            // A round index past the end, or a step index below zero, gives null rather than an
            // exception.
            Assert.Null(fight.GetRound(2));
            Assert.Null(first.GetStep(-1));
        }

        [Fact]
        public void NullOptionalMemberIsLeftOutAndValuesAreConvertedWhenRead()
        {
            Dictionary<byte, object> sent = new CountableItemDTO(5, 10).ToDictionary();
            // The member the constructor leaves null is not written, so key 157 is absent, while
            // key 168 carries the count 10.
            Assert.False(sent.ContainsKey(157));
            Assert.Equal(10, sent[168]);

            // The values arrive as int, long and short and are converted on read: 5 to a long id,
            // 2L to a byte, and (short)7 to the date.
            var received = new Dictionary<byte, object> { { 167, 5 }, { 61, 2L }, { 57, (short)7 } }.ToDTO<FightSimpleDTO>();
            Assert.Equal(5L, received.Id);
            Assert.Equal((byte)2, received.WinTypeId);
            Assert.Equal(7, received.Date);

            // A bracket not yet fought comes without its rounds: no latest fight, no fights.
            var bracket = new Dictionary<byte, object> { { 12, 9L }, { 32, (byte)1 } }.ToDTO<TournamentBracketDTO>();
            Assert.Equal(0, bracket.GetLatestFightID());
            Assert.Empty(bracket.GetFights());
        }

        [Fact]
        public void ItemIdCountsParseTheirOwnStrings()
        {
            var count = new ItemIdCount("1002,5000");
            Assert.Equal(1002, count.ItemId);
            Assert.Equal(5000, count.Count);

            var probability = new ItemIdProbabilityCount("12,250,3");
            Assert.Equal(12, probability.ItemId);
            // The middle field, 250, comes out as a probability of 0.25.
            Assert.Equal(0.25f, probability.Probability);
            Assert.Equal(3, probability.Count);
        }
    }
}
