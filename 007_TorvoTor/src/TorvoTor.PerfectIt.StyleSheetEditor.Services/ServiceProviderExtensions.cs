using System;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Services
{
    /// <summary>Resolves a service of <see cref="IoC.ServiceProvider"/> by type.</summary>
    public static class ServiceProviderExtensions
    {
        /// <summary>The service of type <typeparamref name="T"/>; throws when none is registered.</summary>
        public static T GetRequiredService<T>(this IServiceProvider provider) =>
            Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<T>(provider);
    }
}
