namespace UniRx
{
    /// <summary>
    /// 推播信件 (舊版 MailData 的信件清單項目)
    /// </summary>
    public class PushMailStruct
    {
    }
}
