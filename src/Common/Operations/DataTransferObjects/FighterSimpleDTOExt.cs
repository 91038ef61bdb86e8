/*
 * Reads a FighterSimpleDTO for display: its nested person info, its wins by method and its
 * professional record as text. The record can also be shown as it stood before a given fight, by
 * undoing that fight's result.
 */
using System.Collections.Generic;
using Common.Types;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public static class FighterSimpleDTOExt
    {
        public static FighterInfoDTO GetFighterInfo(this Dictionary<byte, object> info)
        {
            // A null dictionary gives an empty FighterInfoDTO instead of null, so callers can read
            // its names (null) and numbers (0) without a check.
            return info == null ? new FighterInfoDTO() : info.ToDTO<FighterInfoDTO>();
        }

        public static FighterInfoDTO FighterInfo(this FighterSimpleDTO dto)
        {
            return dto.Info.GetFighterInfo();
        }

        public static int KoTkoWins(this FighterSimpleDTO dto)
        {
            return dto.KOWinsCount;
        }

        public static int SubmissionWins(this FighterSimpleDTO dto)
        {
            return dto.SubmissionsWinsCount;
        }

        public static int PointsWins(this FighterSimpleDTO dto)
        {
            return dto.PointsWinsCount;
        }

        // "wins-losses-draws"
        public static string GetProfessionalRecordString(this FighterSimpleDTO dto)
        {
            // For example, 12 wins, 3 losses and 1 draw give "12-3-1".
            return string.Join("-", dto.GetProfessionalRecordStrings());
        }

        public static string[] GetProfessionalRecordStrings(this FighterSimpleDTO dto)
        {
            return new[] { dto.WinsCount.ToString(), dto.LossesCount.ToString(), dto.DrawsCount.ToString() };
        }

        // The record before a fight this fighter fought as red (the challenger), whose result the record already counts.
        public static string GetProfessionalRecordStringModified(this FighterSimpleDTO dto, byte fightResult)
        {
            // The result is undone on local copies, so the DTO itself stays unchanged. A result
            // that matches no case leaves all three counts as they are.
            int wins = dto.WinsCount, losses = dto.LossesCount, draws = dto.DrawsCount;
            switch ((FightResult)fightResult)
            {
                case FightResult.RedWinner: wins--; break;
                case FightResult.BlueWinner: losses--; break;
                case FightResult.Tie: draws--; break;
            }
            // Each count is floored at 0. A record of 0-2-0 with RedWinner would give -1 wins and
            // so shows "0-2-0", while 5-2-1 with BlueWinner shows "5-1-1".
            return System.Math.Max(wins, 0) + "-" + System.Math.Max(losses, 0) + "-" + System.Math.Max(draws, 0);
        }
    }
}
