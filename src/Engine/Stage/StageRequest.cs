namespace Engine.Stage
{
    /// <summary>
    /// 切換Stage的請求
    /// </summary>
    public abstract class StageRequest
    {
        /// <summary>
        /// 目標Stage
        /// </summary>
        public abstract SID Target { get; }

        /// <summary>
        /// 帶入目標Stage AwakeStage(param) 的參數
        /// </summary>
        public object[] Param { get; protected set; }
    }
}
