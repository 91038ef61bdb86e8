/*
 * Carries a storage sync result: entries changed since the client's copy keyed by id, ids removed,
 * and the storage version the result reflects.
 */
using System;
using System.Collections.Generic;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class SyncStorageResponse : BaseResponse
    {
        public SyncStorageResponse()
        {
        }

        public SyncStorageResponse(Dictionary<long, object> updated, int version, List<long> deleted)
        {
            Updated = updated;
            Version = version;
            Deleted = deleted;
        }

        [DataMember(Code = 194, IsOptional = true)]
		public List<long> Deleted {
			get;
			private set;
		}
		
		[DataMember(Code = 193, IsOptional = true)]
		public Dictionary<long, object> Updated {
			get;
			private set;
		}
		
		/// <summary>
		/// Version is the one member marked required, so a response built by the parameterless
		/// constructor still sends it, as 0.
		/// </summary>
		[DataMember(Code = 198, IsOptional = false)]
		public int Version {
			get;
			private set;
		}
    }
}
