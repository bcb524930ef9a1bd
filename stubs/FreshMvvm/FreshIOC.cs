// Stand-in for the FreshMvvm package (not served here): its IoC container with constructor injection, written from the app's registrations and look-ups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace FreshMvvm
{
    public interface IFreshIOC
    {
        void Register<TInterface, TImplementation>() where TInterface : class where TImplementation : class, TInterface;
        void Register<TInterface>(TInterface instance) where TInterface : class;
        T Resolve<T>() where T : class;
        object Resolve(Type type);
    }

    public static class FreshIOC
    {
        public static FreshIOCContainer Container { get; } = new FreshIOCContainer();
    }

    public class FreshIOCContainer : IFreshIOC
    {
        readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();
        readonly Dictionary<string, IFreshNavigationService> _navigation = new Dictionary<string, IFreshNavigationService>();

        /// <summary>One instance of the implementation, made on the first look-up with its constructor's dependencies.</summary>
        public void Register<TInterface, TImplementation>() where TInterface : class where TImplementation : class, TInterface
        {
            var instance = new Lazy<object>(() => Construct(typeof(TImplementation)));
            lock (_factories)
                _factories[typeof(TInterface)] = () => instance.Value;
        }

        public void Register<TInterface>(TInterface instance) where TInterface : class
        {
            lock (_factories)
                _factories[typeof(TInterface)] = () => instance;
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        /// <summary>A registered type, or else a new instance of a concrete class.</summary>
        public object Resolve(Type type)
        {
            Func<object> factory;
            lock (_factories)
                _factories.TryGetValue(type, out factory);
            if (factory != null)
                return factory();
            if (type.IsInterface || type.IsAbstract)
                throw new InvalidOperationException($"Nothing is registered for {type.FullName}.");
            return Construct(type);
        }

        object Construct(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal void RegisterNavigation(string name, IFreshNavigationService service)
        {
            lock (_navigation)
                _navigation[name] = service;
        }

        internal IFreshNavigationService ResolveNavigation(string name)
        {
            lock (_navigation)
                return _navigation[name];
        }
    }
}
