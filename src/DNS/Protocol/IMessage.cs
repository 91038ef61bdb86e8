using System.Collections.Generic;

namespace DNS.Protocol
{
	/// <summary>
	/// Defines a generic DNS Message
	/// </summary>
	public interface IMessage {

		/// <summary>
		/// Gets the message's questions
		/// </summary>
		IList<Question> Questions { get; }

		/// <summary>
		/// Gets the message size in bytes
		/// </summary>
		int Size { get; }

		/// <summary>
		/// Converts the message instance to a byte array
		/// </summary>
		/// <returns>The message as a byte array</returns>
		byte[] ToArray();
	}
}
