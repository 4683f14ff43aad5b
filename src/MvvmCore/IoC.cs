/*
 * Provides a static service locator with two registries shared by all callers: one holding a
 * single prebuilt instance per service type, and one mapping a service type to an implementation
 * type that is constructed anew on each request. The AddInContainer overloads use the isSingleTon
 * flag to pick the registry; Get consults the instance registry first and falls back to the type
 * mapping. Registering a type that is already present is ignored rather than replaced. Failures in
 * lookup, construction or registration are logged through Logger and swallowed, so callers see a
 * default or null result instead of an exception.
 */
using Tally;

namespace MvvmCore
{
  using System;
  using System.Linq;

  using System.Collections.Generic;

  public class IoC
  {
    public IoC() { }

    /// <summary>
    /// Maps a service type to the one instance created when it was registered, so every Get for
    /// that key returns the same object.
    /// </summary>
    private static Dictionary<Type, object> container_ = new Dictionary<Type, object>();

    private static Dictionary<Type, object> Container()
    {
      return IoC.container_ ?? (IoC.container_ = new Dictionary<Type, object>());
    }

    /// <summary>
    /// Lazily created map from a service type to the implementation type that Activator
    /// instantiates on each lookup.
    /// </summary>
    private static Dictionary<Type, Type> Dependency
    {
      get
      {
        return IoC.dependency_ ?? (IoC.dependency_ = new Dictionary<Type, Type>());
      }
    }

    private static Dictionary<Type, Type> dependency_;

    public static void AddInContainer<Service>(bool isSingleTon = true)
    {
      if (isSingleTon) { AddInSingletonContainer<Service>(); }
      else { AddInNormalContainer<Service>(); }
    }

    public static void AddInContainer(Type service, bool isSingleTon = true)
    {
      if (isSingleTon) { AddInSingletonContainer(service); }
      else { AddInNormalContainer(service); }
    }

    public static void AddInContainer<Service, Implementation>(bool isSingleTon = true)
    {
      if (isSingleTon) { AddInSingletonContainer<Service, Implementation>(); }
      else { AddInNormalContainer<Service, Implementation>(); }
    }

    public static void AddInContainer(Type service, Type implementation, bool isSingleTon = true)
    {
      if (isSingleTon) { AddInSingletonContainer(service, implementation); }
      else { AddInNormalContainer(service, implementation); }
    }

    /// <summary>
    /// A miss makes FirstOrDefault return a default pair whose Value is null, so an unregistered
    /// type gives default(Service). Each lookup scans the entries in order rather than using a
    /// keyed lookup.
    /// </summary>
    private static Service Get_Instance<Service>()
    {
      try
      {
        KeyValuePair<Type, object> service = Container().FirstOrDefault(x => x.Key == typeof(Service));
        return (Service)service.Value;
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }

      return default(Service);
    }

    /// <summary>
    /// Each successful call builds a new object through the implementation type's public
    /// parameterless constructor. A constructor that throws is logged and yields default.
    /// </summary>
    private static Service Get_Imple<Service>()
    {
      try
      {
        KeyValuePair<Type, Type> service = Dependency.FirstOrDefault(x => x.Key == typeof(Service));
        var imple = service.Value;
        if (imple != null)
        {
          return (Service)Activator.CreateInstance(imple);
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }

      return default(Service);
    }

    private static object Get_Inst(Type service)
    {
      try
      {
        KeyValuePair<Type, object> s = Container().FirstOrDefault(x => x.Key == service);
        return s.Value;
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }

      return null;
    }

    private static object _Get_Imple(Type service)
    {
      try
      {
        KeyValuePair<Type, Type> s = Dependency.FirstOrDefault(x => x.Key == service);
        var imple = s.Value;
        if (imple != null)
        {
          return Activator.CreateInstance(imple);
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }

      return null;
    }

    /// <summary>
    /// The singleton entry wins. For example, after AddInContainer&lt;IFoo, Foo&gt;(false), two
    /// calls return two different Foo objects; with true, both return the same one.
    /// </summary>
    public static Service Get<Service>()
    {
      var item = Get_Instance<Service>();
      if (item == null)
      {
        item = Get_Imple<Service>();
      }

      return item;
    }

    public static object Get(Type service)
    {
      object item = Get_Inst(service);

      if (item == null)
      {
        item = _Get_Imple(service);
      }

      return item;
    }

    /// <summary>
    /// Get checks both registries, so a type already registered either way is left unchanged. The
    /// instance is built now, at registration, rather than on first use.
    /// </summary>
    private static void AddInSingletonContainer<Service>()
    {
      try
      {
        if (Get<Service>() == null)
        {
          Container().Add(typeof(Service), Activator.CreateInstance(typeof(Service)));
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }
    }

    private static void AddInSingletonContainer(Type service)
    {
      try
      {
        if (Get(service) == null)
        {
          Container().Add(service, Activator.CreateInstance(service));
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }
    }

    private static void AddInSingletonContainer<Service, Implementation>()
    {
      try
      {
        if (Get<Service>() == null)
        {
          Container().Add(typeof(Service), Activator.CreateInstance(typeof(Implementation)));
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }
    }

    private static void AddInSingletonContainer(Type service, Type implementation)
    {
      try
      {
        if (Get(service) == null)
        {
          Container().Add(service, Activator.CreateInstance(implementation));
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }
    }

    /// <summary>
    /// Get_Imple constructs a throwaway instance just to test whether a mapping exists. Only
    /// Dependency is checked, so a type already held as a singleton can still gain a mapping, which
    /// Get skips while the singleton is present.
    /// </summary>
    private static void AddInNormalContainer<Service>()
    {
      try
      {
        if (Get_Imple<Service>() == null)
        {
          Dependency.Add(typeof(Service), typeof(Service));
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }
    }

    private static void AddInNormalContainer(Type service)
    {
      try
      {
        if (_Get_Imple(service) == null)
        {
          Dependency.Add(service, service);
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }
    }

    private static void AddInNormalContainer<Service, Implementation>()
    {
      try
      {
        if (Get_Imple<Service>() == null)
        {
          Dependency.Add(typeof(Service), typeof(Implementation));
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }
    }

    private static void AddInNormalContainer(Type service, Type implementation)
    {
      try
      {
        if (_Get_Imple(service) == null)
        {
          Dependency.Add(service, implementation);
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, LogTag.ERROR);
      }
    }
  }
}
