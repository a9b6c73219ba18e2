using System;
using System.Collections.Generic;

namespace Jalralio.Common
{
	/// <summary>
	/// A Service Container class for dependency injection and dependency lookup.
	/// Dependency injection mechanisms are useful for passing services from the platform or platform-specific code
	/// to PCLs or PCLs to PCLs.
	/// Dependency injection mechanisms depend on registering a single instance or method to an interface
	/// that is shared amongst the platforms (e.g. IDatabase).  
	/// </summary>
	public static class ServiceContainer
	{
		/// <summary>
		/// Keys are exact types, and Resolve does no base-type or interface matching, so lookups
		/// must use the registered key.
		/// </summary>
		private static readonly Dictionary<Type, Lazy<object>> services = 
			new Dictionary<Type, Lazy<object>>();

	    /**
	     * Register a singleton that implements the template-interface. 
	     *
	     * Example: ServiceContainer.Register@IPhoneService"gt();, whereby MyIPhoneService" that implements IPhoneService
	     *
	     * @param service The singleton instance.
	     */
	    public static void Register<T>(T service) {
	        // Registering the same type again replaces the earlier entry, while callers keep any
	        // instances they already resolved.
	        services[typeof(T)] = new Lazy<object>(() => service);
	    }

	    /**
	     * Lazily instantiate and register a T type that implements an interface.
	     *
	     * Example: @ServiceContainer.Register<IPhoneService>(); would add a singleton T instance for the interface requested.
	     *
	     * @typeparam T The type to lazily instantiate. This type should implement the interface.
	     */
	    public static void Register<T>() where T : new()
	    {
	        // The key is T itself, so resolve by T and not by an interface it implements. The flag
	        // makes creation thread-safe and run once.
	        services[typeof(T)] = new Lazy<object>(()=>new T(), true);
	    }

	    /**
	     * Self-registers the non-null instance returned by function.
	     *
	     * Example: @ServiceContainer.Register@IPhoneService"gt(() -> new MyIPhoneService()) would lazily instantiate an
	     * instance of MyIPhoneService within the @ServiceContainer singleton. 
	     *
	     * @param function to call with the singleton gets requested
	     */
	    public static void Register<T>(Func<T> function) {
	        // The function runs only on the first Resolve, and its result, including null, is
	        // cached for later calls.
	        services[typeof(T)] = new Lazy<object>(() => function());
	    }

	    /**
	     * Overrides the object registered under the provided type with the provided service instance.
	     *
	     * @param type The type (often an interface) that we'll use as a dictionary key. We don't force compile-time checks that
	     *             the object implements the type
	     * @param service The instance of the implemented service. 
	     */
	    public static void Register(Type type, object service) {
	        services[type] = new Lazy<object>(() => service);
	    }

	    /**
	     * Overrides the object registered under the provided type with the provided service instance. This constructor
	     * allows you to lazily instantiate an instance as a singleton (or separate instances for subsequent calls) using
	     * the @Func's method signature.
	     *
	     * @param type The type (often an interface) that we'll use as a dictionary key. We don't force compile-time checks that
	     *             the object implements the type
	     * @param function The function that returns an instance of the service.
	     */
	    public static void Register(Type type, Func<object> function) {
	        // The function runs once, at the first Resolve, and later calls get the same cached
	        // object.
	        services[type] = new Lazy<object>(function, true);
	    }

	    /**
	     * Gets the dependency by resolving its registered interface.
	     *
	     * @param type The type of the interface to resolve
	     * @return An object implementing the requested type.
	     */
	    public static T Resolve<T>(bool nullIsAcceptable = false)
	    {
	        // With nullIsAcceptable set and a value-type T, casting null throws
	        // NullReferenceException.
	        return (T)Resolve(typeof(T), nullIsAcceptable);
	    }

	    public static object Resolve(Type type, bool nullIsAcceptable = false) {
	        Lazy<object> service;

	        // A registered null is returned even when nullIsAcceptable is false.
	        if (services.TryGetValue(type, out service)) {
	            return service.Value;
	        }

	        if (nullIsAcceptable) {
	            return null;
	        }

	        throw new KeyNotFoundException($"Service not found for type '{type}'");
	    }

	    /**
	     * Clears the singleton of all registrations. Useful in unit tests.
	     */
	    public static void Clear() {
	        services.Clear();
	    }



    }
}
