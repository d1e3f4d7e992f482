/*
 * Handles order placement: PlaceOrder looks up the ILog service through the current bundle
 * context, logs a message, prints the current application domain name, publishes an
 * OrderAddedEvent on a new EventBus and returns a new Guid.
 */
using OSGIFramework;
using OrderModule.PublicInterfaces;
using System;
using OrderModule.PublicInterfaces.Dtos;
using OSGIFramework.BundleContexts;
using LoggingModule.PublicInterfaces;
using OrderModule.PublicInterfaces.Events;
using OSGIFramework.EventsCoordinator;

namespace OrderModule
{
    class OrderProcessorImpl : ServiceProvider, IOrderProcessor
    {
        public Guid PlaceOrder(OrderDto order)
        {
            var bc = BundleContext.Current;

            var loggingService = bc.GetProvidedService<ILog>();
            loggingService.Log("log something...");

            System.Console.WriteLine("PlaceOrder body");
            System.Console.WriteLine("------------------------");
            System.Console.WriteLine(AppDomain.CurrentDomain.FriendlyName);
            System.Console.WriteLine("------------------------");
            new EventBus().TriggerEvent(new OrderAddedEvent());
            // The returned id comes from Guid.NewGuid, not from the order argument, so each call
            // yields a different value.
            return Guid.NewGuid();
        }
    }
}
