namespace Common
{
    /// <summary>
    /// 一台要預載的機台
    /// </summary>
    public class PreloadData
    {
        public PreloadData(int id)
        {
            ID = id;
        }

        /// <summary>
        /// 機台id
        /// </summary>
        public int ID { get; private set; }
    }
}
