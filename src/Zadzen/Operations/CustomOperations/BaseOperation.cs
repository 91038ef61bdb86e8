using System;
using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Zadzen.Operations.CustomOperations
{
    public delegate void OperationResponseHandler<T>(T response);

    public delegate void FailCallback(short returnCode);

    /// <summary>An operation of the game's server, known by its code.</summary>
    public abstract class BaseOperation
    {
        protected BaseOperation(byte code)
        {
            Code = code;
        }

        public byte Code { get; private set; }
    }

    /// <summary>An operation the client sends: its request goes out as a dictionary, its response comes back as TResponse.</summary>
    public abstract class BaseOperation<TRequest, TResponse> : BaseOperation
        where TRequest : BaseRequest
        where TResponse : BaseResponse, new()
    {
        protected BaseOperation(byte code) : base(code)
        {
        }

        public void SendRequest(OperationResponseHandler<TResponse> onResponse, TRequest request, FailCallback onFail, Action onSuccess)
        {
            var parameters = request == null ? new Dictionary<byte, object>() : request.ToDictionary();
            PhotonPeerListener.Instance.SendOperation(Code, parameters, response =>
            {
                // What the answer changed of the user's own (ChangePropertiesDTO's parameters) first, then the caller.
                global::Common.Operations.Handlers.ServerChanges.Apply(response);
                if (onResponse != null)
                {
                    onResponse(response.ToDTO<TResponse>());
                }
                if (onSuccess != null)
                {
                    onSuccess();
                }
            }, onFail);
        }
    }
}
