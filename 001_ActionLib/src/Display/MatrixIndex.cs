namespace ActionLib
{
    /// <summary>
    /// A row (i) and column (j) pair, copied by value.
    /// </summary>
    public struct MatrixIndex
    {
        public int i;
        public int j;

        public MatrixIndex(int i, int j)
        {
            this.i = i;
            this.j = j;
        }
    }
}
