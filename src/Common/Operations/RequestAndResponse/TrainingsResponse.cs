/*
 * Returns the user's trainings encoded as field-number dictionaries, plus an extension that
 * decodes them to TrainingDTO.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Common.Unity3d;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class TrainingsResponse : BaseResponse
    {
        public TrainingsResponse()
        {
        }

        /// <summary>
        /// Each TrainingDTO becomes one dictionary in the list, the form required for the Trainings
        /// field.
        /// </summary>
        public TrainingsResponse(IEnumerable<TrainingDTO> trainings)
        {
            Trainings = trainings.ToDictionaryList();
        }

        [DataMember(Code = 37, IsOptional = false)]
        public List<Dictionary<byte, object>> Trainings { get; private set; }
    }

    public static class TrainingsResponseExt
    {
        /// <summary>
        /// Decodes the list written by the constructor back into TrainingDTO objects.
        /// </summary>
        public static IEnumerable<TrainingDTO> GetTrainings(this TrainingsResponse response)
        {
            return response.Trainings.ToDTOEnumerable<TrainingDTO>();
        }
    }
}
