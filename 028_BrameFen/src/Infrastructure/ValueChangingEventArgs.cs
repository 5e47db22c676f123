namespace BrameFen.Infrastructure
{
    /// <summary>
    /// 值变更之前的事件参数。
    /// </summary>
    public class ValueChangingEventArgs
    {
    }
}
