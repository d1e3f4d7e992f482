/*
 * Defines a public contract with one method that takes an OrderDto and returns a Guid.
 */
using System;
using OrderModule.PublicInterfaces.Dtos;

namespace OrderModule.PublicInterfaces
{
    public interface IOrderProcessor
    {
        Guid PlaceOrder(OrderDto order);
    }
}
