/*
 * Stand-in for the Common library's exceptions: SocialException for service and configuration
 * errors, SocialCommunicationException when the service could not be reached, and
 * InvalidPageInfoException for rejected paging values.
 */
using System;

namespace EPiServer.Social.Common
{
	public class SocialException : Exception
	{
		public SocialException(string message)
			: base(message)
		{
		}

		protected SocialException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}

	public class SocialCommunicationException : SocialException
	{
		public SocialCommunicationException(Exception innerException)
			: base("The service could not be reached: " + innerException.Message, innerException)
		{
		}
	}

	public class InvalidPageInfoException : SocialException
	{
		public InvalidPageInfoException(string message)
			: base(message)
		{
		}
	}
}
