/*
 * Activator contract: a bundle gets its BundleContext on Startup and on Stop.
 */
using OSGIFramework.BundleContexts;

namespace OSGIFramework
{
	public interface IBundleActivator
	{
		void Startup(BundleContext bc);

		void Stop(BundleContext bc);
	}
}
