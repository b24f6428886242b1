/*
 * Resolves objects from the Ninject kernel and, when the result is a BaseViewModel, calls its
 * OnResolved hook before returning it.
 */
using Ninject;
using System;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.Services
{
    public class NinjectResolver : IResolver
    {
        private readonly IKernel kernel;

        public NinjectResolver(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public T Get<T>()
        {
            var vm = kernel.Get<T>();
            if (vm is BaseViewModel baseVm)
            {
                baseVm.OnResolved();
            }

            return vm;
        }

        public T Get<T>(Type type)
        {
            // The kernel result is cast to T, so a resolved object that is not a T throws
            // InvalidCastException.
            var vm = (T)kernel.Get(type);
            if (vm is BaseViewModel baseVm)
            {
                baseVm.OnResolved();
            }

            return vm;
        }
    }
}
