/*
 * Handler contract that receives one event object of reference type T.
 */
namespace OSGIFramework
{
	public interface IEventHandler<T> where T : class
	{
		void Handle(T evt);
	}
}
