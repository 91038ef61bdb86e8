using System;
using Common.Operations.RequestAndResponse;
using Zadzen.Operations.CustomOperations;
using Zadzen.Operations.RequestAndResponse;

namespace CustomNetwork.Operations
{
    /// <summary>The game's one registry of operations.</summary>
    public static class OperationsRegistry
    {
        public static readonly Common.Operations.CustomOperations.Operations Instance = new Common.Operations.CustomOperations.Operations();
    }

    /// <summary>Sends TOperation, found in the registry; each XOp name the game calls is one class over this.</summary>
    public abstract class BaseOp<TOperation, TRequest, TResponse>
        where TOperation : BaseOperation<TRequest, TResponse>
        where TRequest : BaseRequest
        where TResponse : BaseResponse, new()
    {
        public static void SendRequest(OperationResponseHandler<TResponse> onResponse, TRequest request, FailCallback onFail, Action onSuccess = null)
        {
            OperationsRegistry.Instance.Get<TOperation>().SendRequest(onResponse, request, onFail, onSuccess);
        }
    }
}
