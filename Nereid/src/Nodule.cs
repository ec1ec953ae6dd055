/*
 * An intrusive doubly linked list. Each Nodule carries its own links, and NoduleList brackets the
 * items between two sentinel nodes. Only the tail sentinel ever has a null next link, and only the
 * head sentinel a null previous link. GetNext and GetPrev use this to return null at the ends
 * instead of a sentinel. The finalizers unlink nodes, and the list finalizer empties the list.
 */
using System.Collections.Generic;

namespace Nereid
{
	public class Nodule<T>
	{
		/// <summary>
		/// These are internal so that NoduleList can rewire the links directly.
		/// </summary>
		internal Nodule<T> m_Next;
		internal Nodule<T> m_Prev;
		private T m_Object;
		public Nodule(T obj)
		{
			m_Object	= obj;
			m_Next		= null;
			m_Prev		= null;
		}
		public Nodule()
		{
			m_Object = default(T);
			m_Next = null;
			m_Prev = null;
		}

		~Nodule()
		{
			Remove();
		}
		public void Reset()
		{
			m_Next = null;
			m_Prev = null;
		}
		public void Remove()
		{
			// Both links must be set, so calling Remove on a sentinel or a detached node does
			// nothing.
			if( IsAttached() )
			{
				m_Prev.m_Next = m_Next;
				m_Next.m_Prev = m_Prev;
				m_Next = null;
				m_Prev = null;
			}
		}
		public bool IsAttached()
		{
			return m_Prev != null && m_Next != null;
		}
		/// <summary>
		/// This does not unlink the node from any list first, so call Remove beforehand. The target
		/// must have a non-null next link: either an attached node or the head sentinel.
		/// </summary>
		public void InsertAfter(Nodule<T> nodule)
		{
			m_Prev = nodule;
			m_Next = nodule.m_Next;
			m_Prev.m_Next = this;
			m_Next.m_Prev = this;
		}
		public void InsertBefore(Nodule<T> nodule)
		{
			m_Prev = nodule.m_Prev;
			m_Next = nodule;
			m_Next.m_Prev = this;
			m_Prev.m_Next = this;
		}
		/// <summary>
		/// If the neighbour's own next is null, that neighbour is the tail sentinel, so null marks
		/// the last real item. Calling this on a detached node throws a NullReferenceException.
		/// </summary>
		public Nodule<T> GetNext()
		{
			if( m_Next.m_Next == null ) { return null; }
			return m_Next;
		}
		public Nodule<T> GetPrev()
		{
			if( m_Prev.m_Prev == null ) { return null; }
			return m_Prev;
		}
		/// <summary>
		/// Unlike GetNext, this may return a sentinel or null.
		/// </summary>
		public Nodule<T> GetRealNext()
		{
			return m_Next;
		}
		public Nodule<T> GetRealPrev()
		{
			return m_Prev;
		}
		public T GetObject()
		{
			return m_Object;
		}
		public T Value { get { return GetObject(); } }
		public Nodule<T> Next { get { return GetNext(); } }
		public Nodule<T> Previous { get { return GetPrev(); } }
	}
	public class NoduleList<T>
	{
		private Nodule<T> m_Head;
		private Nodule<T> m_Tail;
		public NoduleList()
		{
			// Sentinels hold default(T), and Reset links them to each other.
			m_Head = new Nodule<T>();
			m_Tail = new Nodule<T>();

			Reset();
		}

		~NoduleList()
		{
			Empty();
		}

        /// <summary>
        /// This relinks the head straight to the tail. Any nodes that were linked keep their own
        /// stale links.
        /// </summary>
        public void Reset()
        {
            // Head
            m_Head.m_Next = m_Tail;

            // Tail
            m_Tail.m_Prev = m_Head;
        }

        public void Empty()
        {
            while (m_Head.m_Next != m_Tail)
            {
                // RemoveHead has already unlinked the node, so this second Remove is a no-op.
                RemoveHead().Remove();
            }
        }


        public void AddHead(Nodule<T> nodule)
        {
            // In an empty list, the new node is linked directly between the two sentinels.
            if (m_Head.m_Next == m_Tail)
            {
                m_Head.m_Next = nodule;
                m_Tail.m_Prev = nodule;

                nodule.m_Next = m_Tail;
                nodule.m_Prev = m_Head;
            }
            else
            {
                nodule.InsertAfter(m_Head);
            }
        }

        public void AddTail(Nodule<T> nodule)
        {
            if (m_Tail.m_Prev == m_Head)
            {
                m_Head.m_Next = nodule;
                m_Tail.m_Prev = nodule;

                nodule.m_Next = m_Tail;
                nodule.m_Prev = m_Head;
            }
            else
            {
                nodule.InsertBefore(m_Tail);
            }
        }

        /// <summary>
        /// The loop walks index steps from the first item. With the list A, B, C, index 1 gives A,
        /// X, B, C. An index at or past the count, or an empty list, appends at the end. A negative
        /// index acts as 0.
        /// </summary>
        public void InsertAt(Nodule<T> ins_nodule, int index)
        {
            Nodule<T> n = GetHead();
            while (index > 0 && n != null)
            {
                n = n.GetNext();
                index--;
            }
            if (n == null)
            {
                ins_nodule.InsertBefore(m_Tail);
            }
            else
            {
                ins_nodule.InsertBefore(n);
            }
        }


        public Nodule<T> GetHead()
        {
            if (m_Head.m_Next == m_Tail) { return null; }
            return m_Head.m_Next;
        }

        public Nodule<T> GetTail()
        {
            if (m_Tail.m_Prev == m_Head) { return null; }
            return m_Tail.m_Prev;
        }

        public Nodule<T> RemoveHead()
        {
            Nodule<T> node = m_Head.m_Next;
            if (node != m_Tail)
            {
                node.Remove();
                return node;
            }
            return null;
        }

        public Nodule<T> RemoveTail()
        {
            Nodule<T> node = m_Tail.m_Prev;
            if (node != m_Head)
            {
                node.Remove();
                return node;
            }
            return null;
        }

        /// <summary>
        /// Returns null when the index is at or past the count. A negative index returns the head.
        /// </summary>
        public Nodule<T> GetAt(int index)
        {
            Nodule<T> node = GetHead();
            while (index > 0 && node != null && node != m_Tail)
            {
                node = node.GetNext();
                index--;
            }
            return node;
        }

        /// <summary>
        /// Walks the whole list, so this costs linear time.
        /// </summary>
        public int GetCount()
        {
            int count = 0;
            Nodule<T> node = GetHead();
            while (node != null && node != m_Tail)
            {
                node = node.GetNext();
                count++;
            }
            return count;
        }
		/// <summary>
		/// Constant time, unlike GetCount.
		/// </summary>
		public bool IsEmpty()
		{
			return (m_Head.m_Next == m_Tail);
		}

		public Nodule<T> First { get { return GetHead();} }
		public Nodule<T> Last { get { return GetTail();} }
		public void AddFirst(Nodule<T> nodule) { AddHead(nodule); }
		public void AddLast(Nodule<T> nodule) { AddTail(nodule); }
		public Nodule<T> RemoveFirst() { return RemoveHead(); }
		public Nodule<T> RemoveLast() { return RemoveTail(); }
    }
}
