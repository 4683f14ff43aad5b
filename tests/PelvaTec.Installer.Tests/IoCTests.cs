/*
 * Checks the static IoC container: a type added with no flag resolves to one shared instance, and
 * one added with false to a new instance per Get; unregistered types give null rather than an
 * exception.
 */
using MvvmCore;
using Xunit;

namespace PelvaTec.Installer.Tests
{
    public class IoCTests
    {
        /// <summary>
        /// Each test registers its own nested types because IoC's registrations are static and
        /// persist from one test to the next, so a reused type would mix the tests' results.
        /// </summary>
        public interface IService { }
        public class SharedService { }
        public class PerRequestService { }
        public class Implementation : IService { }
        public interface ITypeService { }
        public class TypeShared { }
        public class TypePerRequest { }
        public class TypeImplementation : ITypeService { }
        public class Unregistered { }
        public class MappedFirst { }

        [Fact]
        public void ResolvesSharedPerRequestAndImplementationRegistrations()
        {
            IoC.AddInContainer<SharedService>();
            IoC.AddInContainer<PerRequestService>(false);
            IoC.AddInContainer<IService, Implementation>();

            Assert.Same(IoC.Get<SharedService>(), IoC.Get<SharedService>());
            Assert.NotSame(IoC.Get<PerRequestService>(), IoC.Get<PerRequestService>());
            Assert.IsType<Implementation>(IoC.Get<IService>());
            Assert.Null(IoC.Get<Unregistered>());
        }

        [Fact]
        public void ResolvesRegistrationsByType()
        {
            IoC.AddInContainer(typeof(TypeShared));
            IoC.AddInContainer(typeof(TypePerRequest), false);
            // The type-based mapping is registered with false, so each Get builds a fresh
            // TypeImplementation, as the asserts below check.
            IoC.AddInContainer(typeof(ITypeService), typeof(TypeImplementation), false);

            Assert.Same(IoC.Get(typeof(TypeShared)), IoC.Get(typeof(TypeShared)));
            Assert.NotSame(IoC.Get(typeof(TypePerRequest)), IoC.Get(typeof(TypePerRequest)));
            Assert.NotSame(IoC.Get(typeof(ITypeService)), IoC.Get(typeof(ITypeService)));
            Assert.IsType<TypeImplementation>(IoC.Get(typeof(ITypeService)));
            Assert.Null(IoC.Get(typeof(Unregistered)));
        }

        [Fact]
        public void ATypeAlreadyMappedIsNotAddedAsShared()
        {
            IoC.AddInContainer<MappedFirst>(false);
            // A shared registration for a type already registered per-request does not replace it,
            // so Get still returns a new instance each time.
            IoC.AddInContainer<MappedFirst>();

            Assert.NotSame(IoC.Get<MappedFirst>(), IoC.Get<MappedFirst>());
        }
    }
}
