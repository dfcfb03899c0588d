using System.Text;

public static class Utility
{
    /// <summary>Cmd id of a GM order frame, whose body is the order's UTF-8 text.</summary>
    public const int GMOrderCmdId = 10001;

    public static void JudgeSendGMOrder(string format, params object[] args)
    {
        App.Instance.Send(GMOrderCmdId, Encoding.UTF8.GetBytes(string.Format(format, args)));
    }

    public static bool IsDisPlayExceptionRecord()
    {
        return App.Instance.m_settings.isDisplayExceptionRecord;
    }
}
