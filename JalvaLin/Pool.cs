using System.Collections.Generic;
using System.Linq;

namespace JalvaLin
{
    /// <summary>
    /// Simple Pool Class
    /// </summary>
    public class Pool<T> : Stack<T> where T : new()
    {
        /// <summary>
        /// The Stack base makes the pool last-in, first-out, so the most recently inserted item is
        /// fetched first.
        /// </summary>
        public Pool()
        {
        }

        /// <summary>
        /// Used to pre-created a number of objects in the pool
        /// </summary>
        /// <param name="size"></param>
        public Pool(int size)
        {
            // A size of zero or less pre-creates nothing.
            for (int i = 0; i < size; i++)
            {
                Push(new T());
            }
        }

        /// <summary>
        /// Returns an item from the stack, or creates one if it doesnt return one
        /// </summary>
        /// <returns></returns>
        public T Fetch()
        {
            if (Count > 0) {
                return Pop();
            }
            else
            {
                // An empty pool never returns default; it creates a new item instead.
                return (new T());
            }
        }

        public void Insert(T item)
        {
            // There is no upper limit, so the pool grows with every insert.
            this.Push(item);
        }
    }
}
