/*
 * Registers the SDK integration's services with an Autofac container and sets how long each
 * instance lives. SessionManager, its ISessionManager wrapper, the session repository and the
 * event type provider are single instances shared by every resolve. The event parser lives once
 * per lifetime scope. Types registered without a lifetime get Autofac's default of a new instance
 * per resolve. Assembly scanning then adds every command handler, event message handler and
 * MediatR request handler found in the module's own assembly.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autofac;
using Ixdalin.Cryptography;
using Ixdalin.Cryptography.Interfaces;
using Ixdalin.Intrusion.Sdk.Integration.CommandHandlers;
using Ixdalin.Intrusion.Sdk.Integration.EventHandlers;
using Ixdalin.Intrusion.Sdk.Integration.Services.Events;
using Ixdalin.Intrusion.Sdk.Integration.Services.EventTypes;
using Ixdalin.Intrusion.Sdk.Integration.Services.PanelAreas;
using Ixdalin.Intrusion.Sdk.Integration.Services.PanelPoints;
using Ixdalin.Intrusion.Sdk.Integration.Services.Panels;
using Ixdalin.Intrusion.Sdk.Integration.Services.Publisher;
using Ixdalin.Intrusion.Sdk.Integration.Wrapper;
using Ixdalin.Security.Sdk;
using Ixdalin.Security.Sdk.Interfaces;
using Ixdalin.TransportProvider;
using MediatR;

namespace Ixdalin.Intrusion.Sdk.Integration.Infrastructure.AutofacModules
{
    [ExcludeFromCodeCoverage]
    public class SdkIntegrationModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Registered only as its concrete type, so it resolves as SessionManager and not
            // through any interface.
            builder.RegisterType<SessionManager>()
                .SingleInstance();

            builder.RegisterType<SessionManagerWrapper>()
                .As<ISessionManager>()
                .SingleInstance();

            builder.RegisterType<TransportProviderFactory>()
                .As<ITransportProviderFactory>();

            builder.RegisterType<AesCrypto>()
                .As<ICryptographer>();

            builder.RegisterType<ControlPanelSessionService>()
                .As<IControlPanelService>();

            builder.RegisterType<ControlPanelSessionRepository>()
                .As<IControlPanelSessionRepository>()
                .SingleInstance();

            builder.RegisterType<ControlPanelSession>()
                .As<IControlPanelSession>();

            builder.RegisterType<ControlPanelContextFactory>()
                .As<IControlPanelContextFactory>();

            builder.RegisterType<EventParser>()
                .As<IEventParser>()
                .InstancePerLifetimeScope();

            builder.RegisterType<EventTypeProvider>()
                .As<IEventTypeProvider>()
                .SingleInstance();

            builder.RegisterType<SdkPanelAreaService>()
                .As<ISdkPanelAreaService>();

            builder.RegisterType<SdkPanelPointService>()
                .As<ISdkPanelPointService>();

            builder.RegisterType<SdkEventPublisher>()
                .As<ISdkEventPublisher>();

            builder.RegisterType<SdkStatePublisher>()
                .As<ISdkStatePublisher>();

            // ThisAssembly is the assembly that holds this module. Each matching type is
            // registered under all its interfaces, so resolving a collection of ICommandHandler
            // yields every handler found.
            builder.RegisterAssemblyTypes(ThisAssembly)
                .Where(x => x.IsAssignableTo<ICommandHandler>())
                .AsImplementedInterfaces();

            builder.RegisterAssemblyTypes(ThisAssembly)
                .Where(x => x.IsAssignableTo<IEventMessageHandler>())
                .AsImplementedInterfaces();

            // Registers each type that closes IRequestHandler<,> under that closed interface,
            // which is how MediatR finds the handler for a request type.
            builder.RegisterAssemblyTypes(ThisAssembly)
                .AsClosedTypesOf(typeof(IRequestHandler<,>));
        }
    }
}
