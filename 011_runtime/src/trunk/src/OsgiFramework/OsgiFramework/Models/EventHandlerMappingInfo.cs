/*
 * Holds one pairing of an event name with a handler name; both are plain strings that default to
 * null.
 */
namespace OSGIFramework
{
    public struct EventHandlerMapInfo
    {
        private string _event;

        public string Event
        {
            get { return _event; }
            set { _event = value; }
        }
        private string handler;

        public string Handler
        {
            get { return handler; }
            set { handler = value; }
        }

    }
}
