namespace OSGIFramework.EventsCoordinator
{
    class EventExecuteProxy
    {
    }
}
