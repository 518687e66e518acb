/*
 * Stand-in for the Common library's configuration. SocialConfiguration is the "social" section of
 * the application's config file:
 *   <social>
 *     <authentication applicationId="..." secret="..." />
 *     <endpoints><add name="ActivityStreams" value="http://127.0.0.1:5080/" /></endpoints>
 *     <settings timeout="30" />
 *   </social>
 * Load reads the file anew on each call; a missing section, element or endpoint raises
 * ConfigurationErrorsException. SocialOptions holds the same values for the container.
 */
using System.Configuration;

namespace EPiServer.Social.Common.Rest.Configuration
{
	public class SocialConfiguration : ConfigurationSection
	{
		public const string SectionName = "social";

		[ConfigurationProperty("authentication", IsRequired = true)]
		public SocialAuthenticationConfigurationElement Authentication
		{
			get { return (SocialAuthenticationConfigurationElement)this["authentication"]; }
		}

		[ConfigurationProperty("endpoints", IsRequired = true)]
		public SocialEndpointConfigurationCollection Endpoints
		{
			get { return (SocialEndpointConfigurationCollection)this["endpoints"]; }
		}

		[ConfigurationProperty("settings", IsRequired = true)]
		public SocialSettingsConfigurationElement Settings
		{
			get { return (SocialSettingsConfigurationElement)this["settings"]; }
		}

		public static SocialConfiguration Load()
		{
			ConfigurationManager.RefreshSection(SectionName);
			var configuration = ConfigurationManager.GetSection(SectionName) as SocialConfiguration;
			if (configuration == null)
			{
				throw new ConfigurationErrorsException("The configuration section '" + SectionName + "' is missing.");
			}

			return configuration;
		}

		public SocialEndpointConfigurationElement GetEndpoint(string name)
		{
			var endpoint = (SocialEndpointConfigurationElement)this.Endpoints.Get(name);
			if (endpoint == null)
			{
				throw new ConfigurationErrorsException("The endpoint '" + name + "' is not configured.");
			}

			return endpoint;
		}
	}

	public class SocialAuthenticationConfigurationElement : ConfigurationElement
	{
		[ConfigurationProperty("applicationId", IsRequired = true)]
		public string ApplicationId
		{
			get { return (string)this["applicationId"]; }
		}

		[ConfigurationProperty("secret", IsRequired = true)]
		public string Secret
		{
			get { return (string)this["secret"]; }
		}
	}

	public class SocialSettingsConfigurationElement : ConfigurationElement
	{
		[ConfigurationProperty("timeout", IsRequired = true)]
		public int Timeout
		{
			get { return (int)this["timeout"]; }
		}
	}

	public class SocialEndpointConfigurationElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)this["name"]; }
		}

		[ConfigurationProperty("value", IsRequired = true)]
		public string Value
		{
			get { return (string)this["value"]; }
		}
	}

	public class SocialEndpointConfigurationCollection : ConfigurationElementCollection
	{
		public ConfigurationElement Get(string name)
		{
			return this.BaseGet(name);
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new SocialEndpointConfigurationElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((SocialEndpointConfigurationElement)element).Name;
		}
	}

	public class SocialOptions
	{
		public SocialEndPointOptions EndPoints { get; set; } = new SocialEndPointOptions();

		public SocialSettingsOptions Settings { get; set; } = new SocialSettingsOptions();
	}

	public class SocialEndPointOptions
	{
		public string ActivityStreams { get; set; }
	}

	public class SocialSettingsOptions
	{
		public int TimeOut { get; set; }
	}
}
