namespace Priority_Queue
{
    /// <summary>
    /// The Priority_Queue library keeps queue bookkeeping on the node itself, so a node belongs to
    /// one queue at a time.
    /// </summary>
    public class FastPriorityQueueNode
    {
        /// <summary>
        /// The Priority to insert this node at.
        /// </summary>
        public double Priority { get; set; }

        /// <summary>
        /// Represents the current position in the queue
        /// </summary>
        public int QueueIndex { get; set; }

        /// <summary>
        /// Represents the order the node was inserted in
        /// </summary>
        public long InsertionIndex { get; set; }
    }
}
