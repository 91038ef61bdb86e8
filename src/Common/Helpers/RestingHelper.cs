/*
 * Returns the fee for completing a rest, read from the QuickFightGSI grid's CompleteRestingFee on
 * each call.
 */
using Zadzen;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Common.Types;
using Zadzen.Storage;

namespace Common.Helpers
{
    public static class RestingHelper
    {
        


        public static ItemIdCount[] CompleteFee()
        {
            return Storage.GetGrid<QuickFightGSI>().CompleteRestingFee;
        }
        



    }
}
