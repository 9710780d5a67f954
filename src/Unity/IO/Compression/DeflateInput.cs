namespace Unity.IO.Compression {
    /// <summary>
    /// The bytes waiting to be encoded: Count bytes of Buffer from StartIndex.
    /// </summary>
    internal class DeflateInput {
        public byte[] Buffer;
        public int Count;
        public int StartIndex;

        public void ConsumeBytes(int n) {
            StartIndex += n;
            Count -= n;
        }
    }
}
