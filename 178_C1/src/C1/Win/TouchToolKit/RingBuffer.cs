/*
 * A fixed ten-slot circular buffer. head marks the oldest slot and count the filled ones, and
 * logical index i maps to (head + i) % 10. Push on a full buffer drops the oldest first, so the
 * newest ten remain.
 */
namespace C1.Win.TouchToolKit
{
  using System;
  using System.Collections.Generic;

  [System.Reflection.DefaultMember("Item")]
  internal class RingBuffer<T>
  {
    internal const int Capacity = 10;

    private int count;
    private int head;

    private List<T> items = new List<T>(RingBuffer<T>.Capacity);

    /// <summary>
    /// Slots are pre-filled with defaults so Push can assign by index.
    /// </summary>
    public RingBuffer()
    {
      for (int i = 0; i < RingBuffer<T>.Capacity; i++)
      {
        this.items.Add(default(T));
      }
    }

    public virtual void Push(T item)
    {
      // For example, when the buffer is full with head 0, RemoveOldest moves head to 1 and the new
      // item lands at (1 + 9) % 10 = 0, the slot just freed.
      if (this.count == RingBuffer<T>.Capacity)
      {
        this.RemoveOldest();
      }
      this.count++;
      this.items[this.ToBufferIndex(this.count - 1)] = item;
    }

    public int Count()
    {
      return this.count;
    }

    /// <summary>
    /// Only count is reset; head and the old items stay.
    /// </summary>
    internal void Clear()
    {
      this.count = 0;
    }

    public virtual void RemoveOldest()
    {
      if (this.count == 0)
      {
        throw new Exception();
      }
      this.head++;

      if (this.head == RingBuffer<T>.Capacity)
      {
        this.head = 0;
      }

      this.count--;
    }

    /// <summary>
    /// Throws Exception for indexes outside 0..count-1, so Last on an empty buffer throws.
    /// </summary>
    private int ToBufferIndex(int index)
    {
      if ((index < 0) || (index >= this.count))
      {
        throw new Exception();
      }
      return ((this.head + index) % RingBuffer<T>.Capacity);
    }

    public T ItemAt(int index)
    {
      return this.items[this.ToBufferIndex(index)];
    }

    public T Last()
    {
      return this.ItemAt(this.Count() - 1);
    }
  }
}
