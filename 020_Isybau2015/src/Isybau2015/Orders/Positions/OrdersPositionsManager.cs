/*
 * Keeps the orders of one identification keyed by integer order id, together with the name of the
 * positions file they belong to. FileManager fills it on load and enumerates AllPositions on save.
 */
namespace Isybau2015.Orders.Positions
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using global::Isybau2015.IsybauStructure;

    using MyExceptions;

    public class OrdersPositionsManager
    {
        /// <summary>
        /// A live view of the dictionary values, so orders added or removed later show through it.
        /// </summary>
        public IEnumerable<OrderPositions> AllPositions { 
            get {
                return data.Values;
            } 
        }

        /// <summary>
        /// Orderposition files, these files contains position information
        /// all files should be within same set
        /// </summary>
        public string PositionsFile { get; set; }

        private Dictionary<int, OrderPositions> data = new Dictionary<int, OrderPositions>();

        public bool IsOrderAdded(int orderId)
        {
            return data.ContainsKey(orderId);
        }

        /// <summary>
        /// Throws DuplicateElementException for an existing id. The overload taking an
        /// OrderPositions replaces silently and does not check that the key equals pos.OrderId.
        /// </summary>
        public void AddOrder(int orderId)
        {
            if (data.ContainsKey(orderId))
                throw new MyExceptions.DuplicateElementException($"Order <{orderId}> already in collection");

            data.Add(orderId, new OrderPositions(orderId));
        }

        public void AddOrder(int orderId, OrderPositions pos)
        {
                data[orderId] = pos;
        }

        public OrderPositions GetOrderPositions(int orderId)
        {
            if (data.ContainsKey(orderId))
                return data[orderId];

            return null;
        }

        public void RemoveOrder(int orderId)
        {
            if (data.ContainsKey(orderId))
                data.Remove(orderId);
        }
    
    
    }
}
