using DNS.Protocol;

namespace DNS.Client.RequestResolver
{
	/// <summary>
	/// Definition for a request resolver
	/// </summary>
	public interface IRequestResolver
	{
		/// <summary>
		/// Resolves the given request
		/// </summary>
		/// <param name="request">The request to be resolved</param>
		/// <returns>The request's response</returns>
		IResponse Resolve(IRequest request);
	}
}
