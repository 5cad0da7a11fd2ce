using System;
using Microsoft.Extensions.DependencyInjection;
using PerfectIt.Configuration;
using TorvoTor.PerfectIt.StyleSheetEditor.Presenters;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Services
{
    /// <summary>
    /// The services the task pane resolves by type. A <see cref="CustomizationMenuService"/> is
    /// made afresh on each request, for the user's current style, with the user's custom style
    /// (MyStyle) to take changes to a read-only style.
    /// </summary>
    public static class IoC
    {
        private static readonly Lazy<IServiceProvider> serviceProvider = new Lazy<IServiceProvider>(() =>
            new ServiceCollection()
                .AddTransient(_ => new CustomizationMenuService(
                    SingletonServices.StyleService,
                    SingletonServices.UserPreferencesService.CurrentStyle,
                    new StyleCustomizationPreparer(SingletonServices.StyleService, SingletonServices.DefaultMyStyle).Prepare))
                .BuildServiceProvider());

        public static IServiceProvider ServiceProvider => serviceProvider.Value;
    }
}
