/*
 * Reads the Fighters list of any IFightersResponse back as FighterSimpleDTO objects, either all at
 * once or one by position.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Interfaces
{
    public static class IFightersResponseExt
    {
        public static IEnumerable<FighterSimpleDTO> GetFighters(this IFightersResponse response)
        {
            return response.Fighters.ToDTOEnumerable<FighterSimpleDTO>();
        }

        /// <summary>
        /// ElementAt throws for an index outside the list; a FighterRecruitResponse built by its
        /// constructor holds one fighter, at index 0.
        /// </summary>
        public static FighterSimpleDTO GetFightOpponent(this IFightersResponse response, int index)
        {
            return response.Fighters.ElementAt(index).ToDTO<FighterSimpleDTO>();
        }
    }
}
