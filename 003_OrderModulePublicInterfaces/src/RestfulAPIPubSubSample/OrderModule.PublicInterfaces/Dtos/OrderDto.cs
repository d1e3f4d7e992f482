/*
 * Declares a public, serializable class with no fields and only an empty parameterless
 * constructor.
 */
using System;

namespace OrderModule.PublicInterfaces.Dtos
{
    [Serializable]
    public class OrderDto
    {
        public OrderDto()
        {
        }
    }
}
