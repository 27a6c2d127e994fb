// Stand-in for the MvvmCross 5 Messenger plugin (MvvmCross.Plugins.Messenger): typed
// publish/subscribe between view models, services and views.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Plugins.Messenger
{
    /// <summary>Base of every message; Sender is who published it.</summary>
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public object Sender { get; }
    }

    /// <summary>Keeps a subscription alive; disposing it unsubscribes.</summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private Action dispose;

        internal MvxSubscriptionToken(Action dispose)
        {
            this.dispose = dispose;
        }

        public void Dispose()
        {
            dispose?.Invoke();
            dispose = null;
        }
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    /// <summary>Delivers each published message to the subscribers of its type, in the publisher's thread.</summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly object sync = new object();
        /// <summary>
        /// Actions are held strongly, so a subscription lasts until its token is disposed, even
        /// after the token is dropped. In MvvmCross, subscriptions are weak by default and end once
        /// the token is collected.
        /// </summary>
        private readonly List<(Type type, Action<object> action, MvxSubscriptionToken token)> subscriptions = new List<(Type, Action<object>, MvxSubscriptionToken)>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
            => Add(typeof(TMessage), m => deliveryAction((TMessage)m));

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
            => Add(typeof(TMessage), m =>
            {
                if (Mvx.TryResolve<Platform.Core.IMvxMainThreadDispatcher>(out var dispatcher))
                {
                    dispatcher.RequestMainThreadAction(() => deliveryAction((TMessage)m));
                }
                else
                {
                    deliveryAction((TMessage)m);
                }
            });

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
        {
            token?.Dispose();
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            Action<object>[] actions;
            lock (sync)
            {
                actions = subscriptions.Where(s => s.type.IsInstanceOfType(message)).Select(s => s.action).ToArray();
            }
            foreach (var action in actions)
            {
                action(message);
            }
        }

        private MvxSubscriptionToken Add(Type type, Action<object> action)
        {
            MvxSubscriptionToken token = null;
            token = new MvxSubscriptionToken(() =>
            {
                lock (sync)
                {
                    subscriptions.RemoveAll(s => s.token == token);
                }
            });
            lock (sync)
            {
                subscriptions.Add((type, action, token));
            }
            return token;
        }
    }

    /// <summary>Loads the Messenger plugin: registers one hub as IMvxMessenger.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
            if (!Mvx.CanResolve<IMvxMessenger>())
            {
                Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            }
        }
    }
}

namespace MvvmCross.Platform.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }

    /// <summary>A step that setup runs at start.</summary>
    public interface IMvxBootstrapAction
    {
        void Run();
    }

    /// <summary>A bootstrap step that loads the plugin of TPluginLoader.</summary>
    public class MvxPluginBootstrapAction<TPluginLoader> : IMvxBootstrapAction where TPluginLoader : IMvxPluginLoader, new()
    {
        public virtual void Run()
        {
            new TPluginLoader().EnsureLoaded();
        }
    }
}
