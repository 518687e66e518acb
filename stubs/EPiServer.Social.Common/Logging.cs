/*
 * Stand-in for the Common library's logging: ISocialLogger takes composite format strings, and
 * the default logger writes them to System.Diagnostics.Trace with their level.
 */
using System.Diagnostics;

namespace EPiServer.Social.Common
{
	public interface ISocialLogger
	{
		void Debug(string format, params object[] args);

		void Information(string format, params object[] args);

		void Warning(string format, params object[] args);

		void Error(string format, params object[] args);
	}

	public class DefaultSocialLogger : ISocialLogger
	{
		public void Debug(string format, params object[] args)
		{
			Write("debug", format, args);
		}

		public void Information(string format, params object[] args)
		{
			Write("information", format, args);
		}

		public void Warning(string format, params object[] args)
		{
			Write("warning", format, args);
		}

		public void Error(string format, params object[] args)
		{
			Write("error", format, args);
		}

		private static void Write(string level, string format, object[] args)
		{
			// A message given without arguments is already formatted and may hold braces.
			Trace.WriteLine(args.Length == 0 ? format : string.Format(format, args), level);
		}
	}

	public class DefaultLoggerFactory
	{
		public ISocialLogger CreateSocialLogger()
		{
			return new DefaultSocialLogger();
		}
	}
}
