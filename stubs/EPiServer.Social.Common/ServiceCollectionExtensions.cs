/*
 * Stand-in for the Common library's container registration. AddSocialCommon binds SocialOptions
 * and the HMAC signing parts to the application's config file, and registers the outgoing
 * message handlers that named HTTP clients add.
 */
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Social.Common
{
	public static class ServiceCollectionExtensions
	{
		public static IServiceCollection AddSocialCommon(this IServiceCollection services)
		{
			services.AddOptions<SocialOptions>().Configure(options =>
			{
				var configuration = SocialConfiguration.Load();
				options.EndPoints.ActivityStreams = configuration.GetEndpoint("ActivityStreams").Value;
				options.Settings.TimeOut = configuration.Settings.Timeout;
			});
			services.AddSingleton(provider =>
			{
				var authentication = SocialConfiguration.Load().Authentication;
				return new HmacAlgorithm(authentication.ApplicationId, authentication.Secret);
			});
			services.AddSingleton<HmacAuthenticationHeaderValueFactory>();
			services.AddTransient<AuthenticatingMessageHandler>();
			services.AddTransient<ClientVersionMessageHandler>();
			return services;
		}
	}
}
