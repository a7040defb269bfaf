/*
 * A first-in, first-out queue built on List<T>: Enqueue inserts at index 0 while Dequeue and Peek
 * read the last index, so the oldest item always sits at the end. On an empty queue, Dequeue and
 * Peek index -1 and the List indexer throws.
 */
using System.Collections.Generic;

namespace DorlaVio.Common
{
    /// <summary>
    /// 基于List实现的队列
    /// 每次入队的元素加到最前面，出队时取最后一个元素
    /// </summary>
    public class NGQueue<T> : List<T>
    {
        public NGQueue()
        {
        }

        public void Enqueue(T item)
        {
            //插入在列表的最前面
            Insert(0, item);
        }

        /// <summary>
        /// 出队
        /// </summary>
        /// <returns></returns>
        public T Dequeue()
        {
            T temp = this[Count - 1];
            this.RemoveAt(Count - 1);
            return temp;
        }

        /// <summary>
        /// 查看最后一个元素
        /// </summary>
        /// <returns></returns>
        public T Peek()
        {
            return this[Count - 1];
        }

        /// <summary>
        /// 最后入队的元素
        /// </summary>
        /// <returns></returns>
        public T PeekLastInLine()
        {
            return this[0];
        }
        //按出队顺序排列的列表
        public List<T> QueueOrderedList
        {
            get
            {
                List<T> tmp = new List<T>();
                // Walking from the last index down to 0 yields items oldest first; after enqueuing
                // a, b, c the list holds [c, b, a] and this returns [a, b, c].
                for (int i = Count - 1; i >= 0; i--)
                {
                    tmp.Add(this[i]);
                }
                return tmp;
            }
        }
    }
}
