// Stand-in for the panel SDK's message bus: a System.Reactive subject that hands each published
// message to the subscribers of its type (and of its base types).
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Ixdalin.Security.Sdk
{
    /// <summary>
    /// Carries commands to the panels and the panels' messages back.
    /// </summary>
    public interface IMessageBus
    {
        IObservable<T> GetEvent<T>();

        void Publish<T>(T message);
    }

    internal sealed class MessageBus : IMessageBus
    {
        private readonly ISubject<object> _subject = Subject.Synchronize(new Subject<object>());

        public IObservable<T> GetEvent<T>() => _subject.OfType<T>();

        public void Publish<T>(T message) => _subject.OnNext(message);
    }
}

namespace Ixdalin.Security.Sdk.Interfaces
{
    /// <summary>
    /// A message of one panel session.
    /// </summary>
    public interface IPanelMessage
    {
        int SessionId { get; }
    }
}
